// Stand-in for DevExpress tiles, calendar date ranges, drag-and-drop behaviours and the localizer: plain panels and data holders.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public enum TileItemSize { Default, Small, Medium, Wide, Large }
    public enum TileItemContentAlignment { Default, TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight, Manual }

    public class TileItemElementImageOptions : ImageOptions { public TileItemContentAlignment ImageAlignment { get; set; } }

    public class TileItemElement
    {
        string text;
        internal TileItem Owner;
        public string Text { get => text; set { text = value; Owner?.Invalidate(); } }
        public TileItemContentAlignment TextAlignment { get; set; }
        public StateAppearances Appearance { get; } = new StateAppearances();
        public TileItemElementImageOptions ImageOptions { get; } = new TileItemElementImageOptions();
    }
    public class TileItemElementCollection : Collection<TileItemElement>
    {
        readonly TileItem owner;
        public TileItemElementCollection(TileItem owner) { this.owner = owner; }
        protected override void InsertItem(int index, TileItemElement item) { item.Owner = owner; base.InsertItem(index, item); owner.Invalidate(); }
    }

    public class TileItemEventArgs : EventArgs { public TileItemEventArgs(TileItem item) { Item = item; } public TileItem Item { get; } }
    public delegate void TileItemClickEventHandler(object sender, TileItemEventArgs e);

    // A coloured tile showing its elements; a click raises ItemClick.
    public class TileItem
    {
        public TileItem() { Elements = new TileItemElementCollection(this); }
        public TileItemElementCollection Elements { get; }
        public StateAppearances AppearanceItem { get; } = new StateAppearances();
        public TileItemSize ItemSize { get; set; } = TileItemSize.Medium;
        bool visible = true;
        public bool Visible { get => visible; set { visible = value; if (panel != null) panel.Visible = value; } }
        public string Name { get; set; }
        public object Tag { get; set; }
        public string Text { get => Elements.Count > 0 ? Elements[0].Text : null; set { if (Elements.Count == 0) Elements.Add(new TileItemElement()); Elements[0].Text = value; } }
        public event TileItemClickEventHandler ItemClick;
        public void PerformClick() => ItemClick?.Invoke(this, new TileItemEventArgs(this));
        internal Panel panel;
        internal void Invalidate() => panel?.Invalidate();
        internal Panel CreatePanel(int size, int indent)
        {
            panel = new DoubleBufferedPanel { Width = ItemSize == TileItemSize.Wide || ItemSize == TileItemSize.Large ? size * 2 + indent : ItemSize == TileItemSize.Small ? size / 2 : size, Height = ItemSize == TileItemSize.Large ? size * 2 + indent : ItemSize == TileItemSize.Small ? size / 2 : size, Margin = new Padding(0, 0, indent, indent), Visible = visible, Cursor = Cursors.Hand };
            panel.BackColor = AppearanceItem.Normal.BackColor.IsEmpty ? SystemColors.Highlight : AppearanceItem.Normal.BackColor;
            panel.Paint += (s, e) => Draw(e.Graphics, panel.ClientRectangle);
            panel.Click += (s, e) => PerformClick();
            return panel;
        }
        void Draw(Graphics g, Rectangle r)
        {
            r.Inflate(-8, -6);
            foreach (var el in Elements)
            {
                var img = el.ImageOptions.GetImage();
                var color = el.Appearance.Normal.ForeColor.IsEmpty ? (AppearanceItem.Normal.ForeColor.IsEmpty ? Color.White : AppearanceItem.Normal.ForeColor) : el.Appearance.Normal.ForeColor;
                var font = el.Appearance.Normal.Options.UseFont ? el.Appearance.Normal.Font : panel.Font;
                var align = el.ImageOptions.ImageAlignment != TileItemContentAlignment.Default && img != null ? el.ImageOptions.ImageAlignment : el.TextAlignment;
                var flags = TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis | align switch
                {
                    TileItemContentAlignment.TopCenter => TextFormatFlags.HorizontalCenter | TextFormatFlags.Top,
                    TileItemContentAlignment.TopRight => TextFormatFlags.Right | TextFormatFlags.Top,
                    TileItemContentAlignment.MiddleLeft => TextFormatFlags.VerticalCenter,
                    TileItemContentAlignment.MiddleCenter => TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter,
                    TileItemContentAlignment.MiddleRight => TextFormatFlags.Right | TextFormatFlags.VerticalCenter,
                    TileItemContentAlignment.BottomLeft => TextFormatFlags.Bottom,
                    TileItemContentAlignment.BottomCenter => TextFormatFlags.HorizontalCenter | TextFormatFlags.Bottom,
                    TileItemContentAlignment.BottomRight => TextFormatFlags.Right | TextFormatFlags.Bottom,
                    _ => TextFormatFlags.Top,
                };
                if (img != null) g.DrawImage(img, r.X + (r.Width - img.Width) / 2, r.Y + 4, img.Width, img.Height);
                if (!string.IsNullOrEmpty(el.Text)) TextRenderer.DrawText(g, el.Text, font, r, color, flags);
            }
        }
        class DoubleBufferedPanel : Panel { public DoubleBufferedPanel() { DoubleBuffered = true; } }
    }

    public class TileGroup
    {
        public string Text { get; set; }
        public string Name { get; set; }
        public bool Visible { get; set; } = true;
        public List<TileItem> Items { get; } = new List<TileItem>();
    }

    public class TileGroupCollection : Collection<TileGroup>
    {
        readonly TileControl owner;
        public TileGroupCollection(TileControl owner) { this.owner = owner; }
        protected override void InsertItem(int index, TileGroup item) { base.InsertItem(index, item); owner.Rebuild(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); owner.Rebuild(); }
        protected override void ClearItems() { base.ClearItems(); owner.Rebuild(); }
    }

    // Groups of tiles, each group a caption over a flowing row of tiles.
    public class TileControl : FlowLayoutPanel
    {
        int updateCount;
        public TileControl() { Groups = new TileGroupCollection(this); AutoScroll = true; FlowDirection = FlowDirection.TopDown; WrapContents = false; }
        public TileGroupCollection Groups { get; }
        public AppearanceObject AppearanceGroupText { get; } = new AppearanceObject();
        public StateAppearances AppearanceItem { get; } = new StateAppearances();
        /// <summary>
        /// AllowDrag, AllowSelectedItem, ShowText, the two alignments and Orientation are only
        /// stored and Rebuild never reads them, so in this stub tiles can't be dragged or selected
        /// and groups always flow top down, unlike the DevExpress TileControl.
        /// </summary>
        public bool AllowDrag { get; set; }
        public bool AllowSelectedItem { get; set; }
        public bool ShowGroupText { get; set; } = true;
        public bool ShowText { get; set; }
        public int ItemSize { get; set; } = 120;
        public int IndentBetweenGroups { get; set; } = 30;
        public int IndentBetweenItems { get; set; } = 8;
        public HorzAlignment HorizontalContentAlignment { get; set; }
        public VertAlignment VerticalContentAlignment { get; set; }
        public Orientation Orientation { get; set; }
        public void BeginUpdate() => updateCount++;
        public void EndUpdate() { if (--updateCount <= 0) { updateCount = 0; Rebuild(); } }
        internal void Rebuild()
        {
            if (updateCount > 0) return;
            SuspendLayout();
            foreach (Control c in Controls.Cast<Control>().ToList()) c.Dispose();
            Controls.Clear();
            foreach (var g in Groups.Where(g => g.Visible))
            {
                if (ShowGroupText && !string.IsNullOrEmpty(g.Text))
                    Controls.Add(new Label { Text = g.Text, AutoSize = true, Font = AppearanceGroupText.Options.UseFont ? AppearanceGroupText.Font : Font, Margin = new Padding(0, Controls.Count == 0 ? 0 : IndentBetweenGroups / 2, 0, 6) });
                var row = new FlowLayoutPanel { AutoSize = true, MaximumSize = new Size(Math.Max(ItemSize * 2, ClientSize.Width - Padding.Horizontal - 20), 0), WrapContents = true, Margin = Padding.Empty };
                foreach (var t in g.Items) row.Controls.Add(t.CreatePanel(ItemSize, IndentBetweenItems));
                Controls.Add(row);
            }
            ResumeLayout();
        }
        protected override void OnResize(EventArgs eventargs) { base.OnResize(eventargs); foreach (var row in Controls.OfType<FlowLayoutPanel>()) row.MaximumSize = new Size(Math.Max(ItemSize * 2, ClientSize.Width - Padding.Horizontal - 20), 0); }
    }
}

namespace DevExpress.Utils.DragDrop
{
    public enum InsertType { None, Before, After, AsChild }
    public enum DragDropActions { None, Move, Copy }
    public class DragDropEventArgsBase : EventArgs
    {
        public object Data { get; set; }
        public Control Source { get; set; }
        public Control Target { get; set; }
        public Point Location { get; set; }
        public bool Handled { get; set; }
        public InsertType InsertType { get; set; }
        public DragDropActions Action { get; set; } = DragDropActions.Move;
    }
    public class DragOverEventArgs : DragDropEventArgsBase { public Cursor Cursor { get; set; } }
    public class DragDropEventArgs : DragDropEventArgsBase { }
    public class BeginDragDropEventArgs : CancelEventArgs { public object Data { get; set; } public Control Source { get; set; } }
    public class EndDragDropEventArgs : DragDropEventArgsBase { }
    public interface IBehavior { void Attach(Control control); }

    // Drags with the mouse from the control and drops on it: raises BeginDragDrop (Data), DragOver and DragDrop with the screen location.
    public class DragDropBehavior : IBehavior
    {
        public event EventHandler<BeginDragDropEventArgs> BeginDragDrop;
        public event EventHandler<DragOverEventArgs> DragOver;
        public event EventHandler<DragDropEventArgs> DragDrop;
        public event EventHandler<EndDragDropEventArgs> EndDragDrop;
        /// <summary>
        /// Only stored, since Attach always sets the control's AllowDrop to true, so setting this
        /// to false does not stop drops as it does in DevExpress.
        /// </summary>
        public bool AllowDrop { get; set; } = true;
        public void Attach(Control control)
        {
            control.AllowDrop = true;
            Point down = Point.Empty;
            control.MouseDown += (s, e) => down = e.Location;
            control.MouseMove += (s, e) =>
            {
                if (e.Button != MouseButtons.Left || (Math.Abs(e.X - down.X) < 5 && Math.Abs(e.Y - down.Y) < 5)) return;
                var b = new BeginDragDropEventArgs { Source = control };
                BeginDragDrop?.Invoke(this, b);
                if (b.Cancel || b.Data == null) return;
                // Only Move is offered and Action is never changed, so holding Ctrl never gives a
                // copy here, unlike DevExpress, which switches the action to Copy.
                control.DoDragDrop(new DataObject(typeof(DragDropBehavior).FullName, b.Data), DragDropEffects.Move);
                EndDragDrop?.Invoke(this, new EndDragDropEventArgs { Source = control, Data = b.Data, Location = Control.MousePosition });
            };
            control.DragOver += (s, e) =>
            {
                var data = e.Data.GetData(typeof(DragDropBehavior).FullName);
                if (data == null) { e.Effect = DragDropEffects.None; return; }
                var a = new DragOverEventArgs { Data = data, Location = new Point(e.X, e.Y), Target = control };
                DragOver?.Invoke(this, a);
                e.Effect = a.Cursor == Cursors.No ? DragDropEffects.None : DragDropEffects.Move;
            };
            control.DragDrop += (s, e) =>
            {
                var data = e.Data.GetData(typeof(DragDropBehavior).FullName);
                if (data == null) return;
                DragDrop?.Invoke(this, new DragDropEventArgs { Data = data, Location = new Point(e.X, e.Y), Target = control });
            };
        }
    }
}

namespace DevExpress.Utils.Behaviors
{
    public class BehaviorManager : Component, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        public BehaviorManager() { }
        public BehaviorManager(IContainer container) { container?.Add(this); }
        public void Attach<T>(Control control, Action<T> setup) where T : DevExpress.Utils.DragDrop.IBehavior, new()
        {
            var b = new T();
            setup?.Invoke(b);
            b.Attach(control);
        }
    }
}

namespace DevExpress.Utils.Localization
{
    public class XtraLocalizer
    {
        public class QueryLocalizedStringEventArgs : EventArgs
        {
            public QueryLocalizedStringEventArgs(string resourceStringId, string invariantString, object value) { ResourceStringID = resourceStringId; InvariantString = invariantString; Value = value; }
            public string ResourceStringID { get; }
            public string InvariantString { get; }
            public object Value { get; set; }
            public object StringIDType { get; set; }
        }
        public static event EventHandler<QueryLocalizedStringEventArgs> QueryLocalizedStringNonTranslated;
        public static event EventHandler<QueryLocalizedStringEventArgs> QueryLocalizedString;
        // Lets handlers translate a string; gives the invariant text when none does.
        public static string Localize(string id, string invariant)
        {
            var e = new QueryLocalizedStringEventArgs(id, invariant, invariant);
            QueryLocalizedString?.Invoke(null, e);
            if (Equals(e.Value, invariant)) QueryLocalizedStringNonTranslated?.Invoke(null, e);
            return Convert.ToString(e.Value);
        }
    }
}

namespace DevExpress.XtraVerticalGrid { internal static class Placeholder { } }
namespace DevExpress.XtraVerticalGrid.Rows { internal static class Placeholder { } }
