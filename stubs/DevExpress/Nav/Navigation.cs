// Stand-in for DevExpress XtraBars.Navigation, FluentDesignSystem, ToastNotifications and Alerter: accordion as a tree, fluent form, small notice windows.
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;

namespace DevExpress.XtraBars.Navigation
{
    public enum ElementStyle { Default, Group, Item }
    public enum AccordionControlRootDisplayMode { Default, Defaut = Default, AlwaysHidden, Footer }
    public enum ScrollBarMode { Default, Auto, Fluent, Touch, Hidden, SmoothScrolling }
    public enum AccordionControlResizeMode { Default, None, InnerResizeZone, OuterResizeZone }
    public enum AccordionControlViewType { Standard, HamburgerMenu }
    public enum ActiveGroupDisplayMode { GroupHeaderAndContent, OnlyGroupContent, GroupHeader }

    public class AccordionContextButton : ContextButton { }
    public class AccordionControlSeparator : AccordionControlElement { }

    public class AccordionControlElementCollection : IEnumerable<AccordionControlElement>
    {
        readonly List<AccordionControlElement> items = new List<AccordionControlElement>();
        readonly AccordionControlElement owner;
        readonly Func<AccordionControl> control;
        internal AccordionControlElementCollection(AccordionControlElement owner, Func<AccordionControl> control) { this.owner = owner; this.control = control; }
        public int Count => items.Count;
        public AccordionControlElement this[int index] => items[index];
        public void Add(AccordionControlElement element) { Insert(items.Count, element); }
        public void AddRange(AccordionControlElement[] elements) { foreach (var e in elements) items.Add(Adopt(e)); control()?.RefreshView(); }
        public void Insert(int index, AccordionControlElement element) { items.Insert(index, Adopt(element)); control()?.RefreshView(); }
        public bool Remove(AccordionControlElement element) { var r = items.Remove(element); if (r) { element.OwnerElement = null; control()?.RefreshView(); } return r; }
        public void Clear() { items.Clear(); control()?.RefreshView(); }
        public bool Contains(AccordionControlElement element) => items.Contains(element);
        public int IndexOf(AccordionControlElement element) => items.IndexOf(element);
        public void ForEach(Action<AccordionControlElement> action) => items.ToList().ForEach(action);
        internal void Move(AccordionControlElement element, int index) { items.Remove(element); items.Insert(Math.Min(index, items.Count), element); }
        // Elements at the top of the control have no owner element (the control's hidden root is not one).
        AccordionControlElement Adopt(AccordionControlElement e) { e.OwnerElement = owner == control()?.Root ? null : owner; e.Control = control(); return e; }
        public IEnumerator<AccordionControlElement> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    public class AccordionControlElement : Component
    {
        string text;
        bool visible = true;
        AccordionControl control;
        public AccordionControlElement() { Elements = new AccordionControlElementCollection(this, () => Control); }
        public AccordionControlElement(ElementStyle style) : this() { Style = style; }
        public string Text { get => text; set { text = value; Control?.RefreshView(); } }
        public string Name { get; set; } = "";
        public object Tag { get; set; }
        public string Hint { get; set; }
        public bool Visible { get => visible; set { visible = value; Control?.RefreshView(); } }
        /// <summary>
        /// Setting Expanded here only records the state. The node opens or closes at the next
        /// refresh or through ExpandElement, whereas in DevExpress setting it expands or collapses
        /// the element at once.
        /// </summary>
        public bool Expanded { get; set; }
        /// <summary>
        /// Enabled is only stored. The tree neither greys a disabled element nor stops its clicks,
        /// unlike DevExpress, where a disabled element cannot be clicked.
        /// </summary>
        public bool Enabled { get; set; } = true;
        public ElementStyle Style { get; set; }
        public AccordionControlElementCollection Elements { get; }
        public ContextItemCollection ContextButtons { get; } = new ContextItemCollection();
        /// <summary>
        /// The image is never drawn in this stub's tree, unlike DevExpress, which shows it beside
        /// the text.
        /// </summary>
        public ImageOptions ImageOptions { get; } = new ImageOptions();
        public StateAppearances Appearance { get; } = new StateAppearances();
        public AccordionControlElement OwnerElement { get; internal set; }
        public AccordionControl AccordionControl => Control;
        internal AccordionControl Control { get => control ?? OwnerElement?.Control; set => control = value; }
        internal TreeNode Node { get; set; }
        public bool IsVisible => Visible && (OwnerElement?.IsVisible ?? true);
    }

    public class ElementClickEventArgs : EventArgs
    {
        public ElementClickEventArgs(AccordionControlElement element, MouseButtons button) { Element = element; MouseButton = button; }
        public AccordionControlElement Element { get; }
        public MouseButtons MouseButton { get; }
        public bool Handled { get; set; }
    }
    public delegate void ElementClickEventHandler(object sender, ElementClickEventArgs e);
    public class StartElementDraggingEventArgs : CancelEventArgs
    {
        public StartElementDraggingEventArgs(AccordionControlElement element) { Element = element; }
        public AccordionControlElement Element { get; }
    }
    public class EndElementDraggingEventArgs : EventArgs
    {
        public EndElementDraggingEventArgs(AccordionControlElement element) { Element = element; }
        public AccordionControlElement Element { get; }
    }

    public class AccordionControlAppearances
    {
        public StateAppearances Item { get; } = new StateAppearances();
        public StateAppearances Group { get; } = new StateAppearances();
        public AppearanceObject AccordionControl { get; } = new AppearanceObject();
    }
    public class AccordionOptionsFooter { public ActiveGroupDisplayMode ActiveGroupDisplayMode { get; set; } }
    public class AccordionControlFooter { public bool Visible { get; set; } = true; }
    public class AccordionOptionsMinimizing { public bool AllowMinimizeMode { get; set; } }

    // Paints over the foot area of the accordion.
    public class AccordionControlPainter : BaseControlPainter
    {
        internal void Paint(Graphics g, Rectangle bounds) => Draw(new ControlGraphicsInfoArgs(null, new DevExpress.Utils.Drawing.GraphicsCache(g), bounds));
    }

    // The elements as a tree; clicks raise ElementClick, context buttons are offered on the right button.
    public class AccordionControl : Control, ISupportInitialize
    {
        readonly TreeView tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false, ShowLines = false, FullRowSelect = true, ItemHeight = 24, BorderStyle = BorderStyle.None };
        readonly Panel foot = new Panel { Dock = DockStyle.Bottom, Height = 0 };
        readonly ToolTip tip = new ToolTip();
        BaseControlPainter painter;
        int initializing;
        AccordionControlElement selected;
        bool refreshing;

        public AccordionControl()
        {
            Root = new AccordionControlElement { Control = this };
            Width = 260;
            Controls.Add(tree);
            Controls.Add(foot);
            tree.NodeMouseClick += (s, e) =>
            {
                if (e.Node.Tag is not AccordionControlElement el) return;
                // A mouse selection goes through the field, so SelectedElementChanged is not
                // raised here, unlike DevExpress, which raises it when the user selects an item.
                if (e.Button == MouseButtons.Left && AllowItemSelection && el.Style != ElementStyle.Group) { selected = el; tree.SelectedNode = e.Node; }
                // The right button stands for the real control's context buttons (shown over the element, clicked without
                // clicking the element); any other click is the element's.
                if (e.Button == MouseButtons.Right && el.ContextButtons.Count > 0) ShowContextButtons(el, e.Location);
                else ElementClick?.Invoke(this, new ElementClickEventArgs(el, e.Button));
            };
            tree.NodeMouseHover += (s, e) => { if (e.Node.Tag is AccordionControlElement el) tip.SetToolTip(tree, el.Hint); };
            tree.AfterExpand += (s, e) => { if (!refreshing && e.Node.Tag is AccordionControlElement el) el.Expanded = true; };
            tree.AfterCollapse += (s, e) => { if (!refreshing && e.Node.Tag is AccordionControlElement el) el.Expanded = false; };
            tree.ItemDrag += (s, e) =>
            {
                if (!AllowElementDragging || (e.Item as TreeNode)?.Tag is not AccordionControlElement el) return;
                var args = new StartElementDraggingEventArgs(el);
                StartElementDragging?.Invoke(this, args);
                if (!args.Cancel) tree.DoDragDrop(el, DragDropEffects.Move);
            };
            tree.DragOver += (s, e) => e.Effect = e.Data.GetDataPresent(typeof(AccordionControlElement)) || e.Data.GetDataPresent(typeof(AccordionControlSeparator)) ? DragDropEffects.Move : DragDropEffects.None;
            tree.DragDrop += (s, e) =>
            {
                var el = (e.Data.GetData(typeof(AccordionControlElement)) ?? e.Data.GetData(typeof(AccordionControlSeparator))) as AccordionControlElement;
                var target = tree.GetNodeAt(tree.PointToClient(new Point(e.X, e.Y)))?.Tag as AccordionControlElement;
                if (el == null || target == null || target == el || target.OwnerElement != el.OwnerElement) return;
                var owner = el.OwnerElement?.Elements ?? Elements;
                owner.Move(el, owner.IndexOf(target));
                RefreshView();
                EndElementDragging?.Invoke(this, new EndElementDraggingEventArgs(el));
            };
            foot.Paint += (s, e) =>
            {
                var p = Painter;
                if (p is AccordionControlPainter ap)
                    ap.Paint(e.Graphics, new Rectangle(0, 0, foot.Width, foot.Height));
            };
            foot.Resize += (s, e) => foot.Invalidate();
        }
        internal AccordionControlElement Root { get; }
        public AccordionControlElementCollection Elements => Root.Elements;
        public AccordionControlAppearances Appearance { get; } = new AccordionControlAppearances();
        /// <summary>
        /// OptionsFooter, Footer and OptionsMinimizing are only stored. This stub shows no footer
        /// of its own and cannot be minimized.
        /// </summary>
        public AccordionOptionsFooter OptionsFooter { get; } = new AccordionOptionsFooter();
        public AccordionControlFooter Footer { get; } = new AccordionControlFooter();
        public AccordionOptionsMinimizing OptionsMinimizing { get; } = new AccordionOptionsMinimizing();
        /// <summary>
        /// These four settings and ShowFilterControl are only stored, and the tree looks the same
        /// for every value. In DevExpress they change the layout, for instance a hamburger menu
        /// view or a search box.
        /// </summary>
        public AccordionControlRootDisplayMode RootDisplayMode { get; set; }
        public ScrollBarMode ScrollBarMode { get; set; }
        public AccordionControlResizeMode ResizeMode { get; set; }
        public AccordionControlViewType ViewType { get; set; }
        // Elements are dragged within the tree, so the tree takes the drops while dragging is allowed.
        public bool AllowElementDragging { get => tree.AllowDrop; set => tree.AllowDrop = value; }
        public bool AllowItemSelection { get; set; }
        public bool ShowFilterControl { get; set; }
        public event ElementClickEventHandler ElementClick;
        public event EventHandler<StartElementDraggingEventArgs> StartElementDragging;
        public event EventHandler<EndElementDraggingEventArgs> EndElementDragging;
        public event ContextItemClickEventHandler ContextButtonClick;
        public event EventHandler SelectedElementChanged;

        public AccordionControlElement SelectedElement
        {
            get => selected;
            set { selected = value; if (value?.Node != null) tree.SelectedNode = value.Node; SelectedElementChanged?.Invoke(this, EventArgs.Empty); }
        }
        public void SelectElement(AccordionControlElement element) => SelectedElement = element;
        public List<AccordionControlElement> GetElements()
        {
            var all = new List<AccordionControlElement>();
            void Walk(AccordionControlElementCollection c) { foreach (var e in c) { all.Add(e); Walk(e.Elements); } }
            Walk(Elements);
            return all;
        }
        public void ExpandAll() { foreach (var e in GetElements()) e.Expanded = true; tree.ExpandAll(); }
        public void CollapseAll() { foreach (var e in GetElements()) e.Expanded = false; tree.CollapseAll(); }
        public void ExpandElement(AccordionControlElement element) { element.Expanded = true; element.Node?.Expand(); }
        public void CollapseElement(AccordionControlElement element) { element.Expanded = false; element.Node?.Collapse(); }
        public void BeginInit() => initializing++;
        public void EndInit() { if (--initializing <= 0) { initializing = 0; RefreshView(); } }
        public void BeginUpdate() => initializing++;
        public void EndUpdate() => EndInit();

        protected virtual BaseControlPainter CreatePainter() => new AccordionControlPainter();
        BaseControlPainter Painter
        {
            get
            {
                if (painter == null)
                {
                    painter = CreatePainter();
                    foot.Height = painter.GetType() == typeof(AccordionControlPainter) ? 0 : 160;
                }
                return painter;
            }
        }

        void ShowContextButtons(AccordionControlElement el, Point location)
        {
            var menu = new ContextMenuStrip();
            foreach (var b in el.ContextButtons.Where(b => b.Visible))
            {
                var button = b;
                // A button shown by its image alone (the image library's are blank here) is named by its tooltip or tag.
                var item = new ToolStripMenuItem(string.IsNullOrEmpty(b.Caption) ? b.ToolTip ?? b.Tag as string ?? b.Name : b.Caption) { Enabled = b.Enabled, ToolTipText = b.ToolTip };
                try { item.Image = b.ImageOptionsCollection.ItemNormal.GetImage(); } catch { }
                item.Click += (s, e) =>
                {
                    button.PerformClick(el);
                    ContextButtonClick?.Invoke(this, new ContextItemClickEventArgs(button, el));
                };
                menu.Items.Add(item);
            }
            menu.Show(tree, location);
        }

        internal void RefreshView()
        {
            if (initializing > 0 || IsDisposed) return;
            _ = Painter;
            refreshing = true;
            tree.BeginUpdate();
            tree.Nodes.Clear();
            void Add(TreeNodeCollection nodes, AccordionControlElementCollection elements)
            {
                foreach (var el in elements)
                {
                    el.Control = this;
                    if (!el.Visible) { el.Node = null; continue; }
                    // A separator gets no node, so nothing marks it in the tree, unlike
                    // DevExpress, which draws a dividing line.
                    if (el is AccordionControlSeparator) { el.Node = null; continue; }
                    var node = new TreeNode(el.Text ?? "") { Tag = el, ToolTipText = el.Hint };
                    // Only fonts are taken from the appearances and colours are ignored, unlike
                    // DevExpress, which paints elements with them.
                    var font = el.Appearance.Normal.Options.UseFont ? el.Appearance.Normal.Font : el.Style == ElementStyle.Group || el.Elements.Count > 0 ? null : Appearance.Item.Normal.Options.UseFont ? Appearance.Item.Normal.Font : null;
                    if (font != null) node.NodeFont = font;
                    if (el.Style == ElementStyle.Group || el.Elements.Count > 0) node.NodeFont = new Font(font ?? Font, FontStyle.Bold);
                    el.Node = node;
                    nodes.Add(node);
                    Add(node.Nodes, el.Elements);
                    if (el.Expanded) node.Expand();
                }
            }
            Add(tree.Nodes, Elements);
            if (selected?.Node != null) tree.SelectedNode = selected.Node;
            tree.EndUpdate();
            refreshing = false;
        }
        protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); RefreshView(); }
    }

    /// <summary>
    /// This is a plain panel with no Pages or SelectedPage, so every page added stays on it as an
    /// ordinary child. DevExpress shows one page at a time.
    /// </summary>
    public class NavigationFrame : Panel { }
    public class NavigationPage : Panel { public string Caption { get; set; } }
}

namespace DevExpress.XtraBars.FluentDesignSystem
{
    public class FluentFormDefaultManager : BarManager
    {
        public FluentFormDefaultManager() { }
        public FluentFormDefaultManager(IContainer container) : base(container) { }
    }

    // The title bar of a fluent form: a toolbar with the title item links.
    public class FluentDesignFormControl : Control, ISupportInitialize
    {
        readonly ToolStrip strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Fill };
        int initializing;
        public FluentDesignFormControl()
        {
            TitleItemLinks = new BarItemLinkCollection(RefreshView);
            Dock = DockStyle.Top;
            Controls.Add(strip);
            Height = strip.PreferredSize.Height;
        }
        public BarItems Items { get; } = new BarItems();
        public BarItemLinkCollection TitleItemLinks { get; }
        public BarManager Manager { get; set; }
        public FluentDesignForm FluentDesignForm { get; set; }
        public void BeginInit() => initializing++;
        public void EndInit() { if (--initializing <= 0) { initializing = 0; RefreshView(); } }
        void RefreshView()
        {
            if (initializing > 0) return;
            foreach (ToolStripItem i in strip.Items.Cast<ToolStripItem>().ToList()) i.Dispose();
            strip.Items.Clear();
            TitleItemLinks.Fill(strip.Items, false, Manager);
        }
    }

    public class FluentDesignForm : XtraForm
    {
        FluentDesignFormControl formControl;
        /// <summary>
        /// Both are only stored. This form does not place the title bar control or dock the
        /// navigation control, which the DevExpress fluent form does.
        /// </summary>
        public FluentDesignFormControl FluentDesignFormControl { get => formControl; set => formControl = value; }
        public Control NavigationControl { get; set; }
    }
}

namespace DevExpress.XtraBars.ToastNotifications
{
    public enum ToastNotificationTemplate { Text01, Text02, Text03, Text04, ImageAndText01, ImageAndText02, ImageAndText03, ImageAndText04, Generic }
    public enum ToastNotificationDuration { Default, Long }
    public enum ToastNotificationSound { Default, NoSound }

    public interface IToastNotificationProperties
    {
        object ID { get; }
        string Header { get; }
        string Body { get; }
        Image Image { get; }
    }

    public class ToastNotification : IToastNotificationProperties
    {
        public ToastNotification() { }
        public ToastNotification(object id, Image image, string header, string body, string body2, ToastNotificationTemplate template)
        { ID = id; Image = image; Header = header; Body = body; Body2 = body2; Template = template; }
        public object ID { get; set; }
        public string Header { get; set; }
        public string Body { get; set; }
        public string Body2 { get; set; }
        public Image Image { get; set; }
        public Image AppLogoImage { get; set; }
        public ToastNotificationTemplate Template { get; set; }
        public ToastNotificationDuration Duration { get; set; }
        public ToastNotificationSound Sound { get; set; }
    }

    public class ToastNotificationEventArgs : EventArgs
    {
        public ToastNotificationEventArgs(object id) { NotificationID = id; }
        public object NotificationID { get; }
    }
    public class ToastNotificationFailedEventArgs : ToastNotificationEventArgs
    {
        public ToastNotificationFailedEventArgs(object id, Exception exception) : base(id) { Exception = exception; }
        public Exception Exception { get; }
    }
    public delegate void ToastNotificationEventHandler(object sender, ToastNotificationEventArgs e);
    public delegate void ToastNotificationFailedEventHandler(object sender, ToastNotificationFailedEventArgs e);

    // Shows each notification in a small window at the corner of the screen.
    public class ToastNotificationsManager : Component
    {
        public ToastNotificationsManager() { }
        public ToastNotificationsManager(IContainer container) { container?.Add(this); }
        /// <summary>
        /// ApplicationId and ApplicationName are ignored here. DevExpress uses them to register
        /// with Windows toast notifications.
        /// </summary>
        public string ApplicationId { get; set; }
        public string ApplicationName { get; set; }
        public List<IToastNotificationProperties> Notifications { get; } = new List<IToastNotificationProperties>();
        public event ToastNotificationEventHandler Activated;
        public event ToastNotificationFailedEventHandler Failed;
        public event ToastNotificationEventHandler Hidden;
        public ToastNotification GetNotificationByID(object id) => Notifications.OfType<ToastNotification>().FirstOrDefault(n => Equals(n.ID, id));
        public void ShowNotification(object id) { var n = Notifications.FirstOrDefault(x => Equals(x.ID, id)); if (n != null) ShowNotification(n); }
        /// <summary>
        /// Only Header, Body and Image reach the window, which always closes after six seconds.
        /// Body2, the template, the duration and the sound are ignored, unlike a DevExpress Windows
        /// toast, which follows them.
        /// </summary>
        public void ShowNotification(IToastNotificationProperties notification)
        {
            try
            {
                NoticeWindow.Show(null, notification.Header, notification.Body, notification.Image,
                    () => Activated?.Invoke(this, new ToastNotificationEventArgs(notification.ID)),
                    () => Hidden?.Invoke(this, new ToastNotificationEventArgs(notification.ID)));
            }
            catch (Exception ex)
            {
                Failed?.Invoke(this, new ToastNotificationFailedEventArgs(notification.ID, ex));
            }
        }
        /// <summary>
        /// This does nothing in the stub, so a shown window stays until its timer or a click closes
        /// it, unlike DevExpress, where it hides the notification.
        /// </summary>
        public void HideNotification(object id) { }
    }

    // A small borderless window with a caption, text and image that closes after a few seconds or on a click.
    static class NoticeWindow
    {
        internal static void Show(Form owner, string caption, string text, Image image, Action clicked = null, Action hidden = null)
        {
            var form = new Form
            {
                FormBorderStyle = FormBorderStyle.FixedToolWindow, ShowInTaskbar = false, TopMost = true, StartPosition = FormStartPosition.Manual,
                Text = caption ?? "", ClientSize = new Size(340, 90), BackColor = SystemColors.Info
            };
            var label = new Label { Dock = DockStyle.Fill, Text = text ?? "", Padding = new Padding(6), ForeColor = SystemColors.InfoText };
            form.Controls.Add(label);
            if (image != null) form.Controls.Add(new PictureBox { Dock = DockStyle.Left, Width = 48, Image = image, SizeMode = PictureBoxSizeMode.CenterImage });
            var area = Screen.PrimaryScreen?.WorkingArea ?? new Rectangle(0, 0, 800, 600);
            form.Location = new Point(area.Right - form.Width - 8, area.Bottom - form.Height - 8);
            var timer = new System.Windows.Forms.Timer { Interval = 6000 };
            timer.Tick += (s, e) => { timer.Stop(); form.Close(); };
            EventHandler click = (s, e) => { clicked?.Invoke(); form.Close(); };
            label.Click += click;
            form.FormClosed += (s, e) => { timer.Dispose(); hidden?.Invoke(); };
            timer.Start();
            form.Show(owner);
        }
    }
}

namespace DevExpress.XtraBars.Alerter
{
    public class AlertClickEventArgs : EventArgs { }
    public class AlertControl : Component
    {
        public AlertControl() { }
        public AlertControl(IContainer container) { container?.Add(this); }
        /// <summary>
        /// AutoFormDelay is only stored; the window always closes after 6000 ms. In DevExpress this
        /// value sets how long the alert stays.
        /// </summary>
        public int AutoFormDelay { get; set; } = 6000;
        public event EventHandler<AlertClickEventArgs> AlertClick;
        public void Show(Form owner, string caption, string text) => Show(owner, caption, text, null);
        public void Show(Form owner, string caption, string text, Image image) =>
            DevExpress.XtraBars.ToastNotifications.NoticeWindow.Show(owner, caption, text, image, () => AlertClick?.Invoke(this, new AlertClickEventArgs()));
    }
}
