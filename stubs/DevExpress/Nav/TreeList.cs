// Stand-in for DevExpress XtraTreeList: a tree of nodes (bound by key/parent fields, virtual, or added by code) shown in a TreeView.
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Native;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace DevExpress.XtraTreeList
{
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }
    public enum TreeListViewStyle { Default, TreeList, TreeView }
    public enum RowImagesShowMode { Default, InIndent, InCell }
    public enum TreeListEditingMode { Default, Inplace, EditForm, EditFormInplace }
    public enum HitInfoType { None, Cell, Row, RowIndicator, Column, Button, StateImage, SelectImage, Empty }

    public class FocusedNodeChangedEventArgs : EventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) { OldNode = oldNode; Node = node; }
        public TreeListNode OldNode { get; }
        public TreeListNode Node { get; }
    }
    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);
    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; }
    }
    public delegate void NodeEventHandler(object sender, NodeEventArgs e);
    public class BeforeExpandEventArgs : NodeEventArgs
    {
        public BeforeExpandEventArgs(TreeListNode node) : base(node) { }
        public bool CanExpand { get; set; } = true;
    }
    public delegate void BeforeExpandEventHandler(object sender, BeforeExpandEventArgs e);
    public class CellValueChangedEventArgs : NodeEventArgs
    {
        public CellValueChangedEventArgs(TreeListNode node, TreeListColumn column, object value) : base(node) { Column = column; Value = value; }
        public TreeListColumn Column { get; }
        public object Value { get; }
    }
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
    public class GetCustomNodeCellStyleEventArgs : NodeEventArgs
    {
        public GetCustomNodeCellStyleEventArgs(TreeListNode node, TreeListColumn column, AppearanceObject appearance) : base(node) { Column = column; Appearance = appearance; }
        public TreeListColumn Column { get; }
        public AppearanceObject Appearance { get; }
    }
    public delegate void GetCustomNodeCellStyleEventHandler(object sender, GetCustomNodeCellStyleEventArgs e);
    public class GetStateImageEventArgs : NodeEventArgs
    {
        public GetStateImageEventArgs(TreeListNode node, int index) : base(node) { NodeImageIndex = index; }
        public int NodeImageIndex { get; set; }
    }
    public delegate void GetStateImageEventHandler(object sender, GetStateImageEventArgs e);
    public class VirtualTreeGetChildNodesInfo
    {
        public VirtualTreeGetChildNodesInfo(object node) { Node = node; }
        public object Node { get; }
        public IList Children { get; set; }
    }
    public delegate void VirtualTreeGetChildNodesEventHandler(object sender, VirtualTreeGetChildNodesInfo e);
    public class VirtualTreeGetCellValueInfo
    {
        public VirtualTreeGetCellValueInfo(object node, TreeListColumn column) { Node = node; Column = column; }
        public object Node { get; }
        public TreeListColumn Column { get; }
        public object CellData { get; set; }
    }
    public delegate void VirtualTreeGetCellValueEventHandler(object sender, VirtualTreeGetCellValueInfo e);

    public class TreeListHitInfo
    {
        public TreeListNode Node { get; internal set; }
        public TreeListColumn Column { get; internal set; }
        public Rectangle Bounds { get; internal set; }
        public HitInfoType HitInfoType { get; internal set; }
        public bool InRow => Node != null;
        /// <summary>
        /// InRowCell matches InRow here, true for any point on a node's row, whereas DevExpress
        /// sets it only when the point falls on a data cell.
        /// </summary>
        public bool InRowCell => Node != null;
    }

    public class TreeListOptionsView
    {
        /// <summary>
        /// Only ShowCaption is read when drawing this stub; the setters of ShowIndicator,
        /// ShowColumns, ShowHorzLines, ShowVertLines and AutoWidth just call RefreshView, and the
        /// other flags (ShowRoot, ShowButtons, ShowTreeLines, CheckBoxStyle and the rest) change
        /// nothing on screen, unlike DevExpress, where they change how the tree is drawn.
        /// </summary>
        internal Action changed;
        bool showIndicator = true, showColumns = true, showHorzLines = true, showVertLines = true, autoWidth = true;
        public bool ShowIndicator { get => showIndicator; set { showIndicator = value; changed?.Invoke(); } }
        public bool ShowCaption { get; set; }
        public bool ShowHorzLines { get => showHorzLines; set { showHorzLines = value; changed?.Invoke(); } }
        public bool ShowVertLines { get => showVertLines; set { showVertLines = value; changed?.Invoke(); } }
        public bool AutoWidth { get => autoWidth; set { autoWidth = value; changed?.Invoke(); } }
        public bool ShowIndentAsRowStyle { get; set; }
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public RowImagesShowMode RowImagesShowMode { get; set; }
        public bool ShowColumns { get => showColumns; set { showColumns = value; changed?.Invoke(); } }
        public bool EnableAppearanceEvenRow { get; set; }
        public bool EnableAppearanceOddRow { get; set; }
        public bool ShowAutoFilterRow { get; set; }
        public bool ShowSummaryFooter { get; set; }
        public bool ShowPreview { get; set; }
        public bool AutoCalcPreviewLineCount { get; set; }
        public bool ShowRoot { get; set; } = true;
        public bool ShowButtons { get; set; } = true;
        public DefaultBoolean ShowTreeLines { get; set; }
        public TreeListCheckBoxStyle CheckBoxStyle { get; set; }
    }
    public enum TreeListCheckBoxStyle { Default, Check, Radio }
    public class TreeListOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool PopulateServiceColumns { get; set; }
        public TreeListEditingMode EditingMode { get; set; }
        public bool EnableFiltering { get; set; }
        public bool AllowExpandOnDblClick { get; set; } = true;
        public bool AutoNodeHeight { get; set; } = true;
    }
    public class TreeListOptionsFind
    {
        public bool AlwaysVisible { get; set; }
        public string FindNullPrompt { get; set; }
        public bool AllowFindPanel { get; set; } = true;
        public FindMode FindMode { get; set; }
    }
    public class TreeListOptionsCustomization { public bool AllowSort { get; set; } = true; public bool AllowFilter { get; set; } = true; public bool AllowColumnMoving { get; set; } = true; }
    public class TreeListOptionsSelection { public bool EnableAppearanceFocusedCell { get; set; } = true; public bool MultiSelect { get; set; } public bool EnableAppearanceFocusedRow { get; set; } = true; }

    public class TreeListNodesIterator
    {
        readonly TreeList tree;
        internal TreeListNodesIterator(TreeList tree) { this.tree = tree; }
        public IEnumerable<TreeListNode> All => Walk(tree.Nodes);
        static IEnumerable<TreeListNode> Walk(TreeListNodes nodes) { foreach (var n in nodes) { yield return n; foreach (var c in Walk(n.Nodes)) yield return c; } }
        /// <summary>
        /// The iterator never calls NeedsVisitChildren or CanContinueIteration, so every node and
        /// all of its descendants are visited to the end, unlike DevExpress, which skips a node's
        /// children or stops the walk when these return false.
        /// </summary>
        public void DoOperation(TreeListOperation operation) { foreach (var n in All.ToList()) operation.Execute(n); }
        public void DoOperation(TreeListNodes nodes, TreeListOperation operation) { foreach (var n in Walk(nodes).ToList()) operation.Execute(n); }
        public void DoLocalOperation(TreeListOperation operation, TreeListNodes nodes) => DoOperation(nodes, operation);
    }

    public class TreeListMultiSelection : IEnumerable<TreeListNode>
    {
        readonly TreeList tree;
        internal TreeListMultiSelection(TreeList tree) { this.tree = tree; }
        /// <summary>
        /// The selection is only ever the focused node, or empty when none is focused, and
        /// OptionsSelection.MultiSelect is ignored, unlike DevExpress, where it holds every
        /// selected node.
        /// </summary>
        IEnumerable<TreeListNode> Items => tree.FocusedNode == null ? Enumerable.Empty<TreeListNode>() : new[] { tree.FocusedNode };
        public int Count => Items.Count();
        public TreeListNode this[int index] => Items.ElementAt(index);
        public IEnumerator<TreeListNode> GetEnumerator() => Items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    // A tree of nodes: from a list (KeyFieldName/ParentFieldName), from a virtual source (VirtualTreeGetChildNodes) or appended by code.
    public class TreeList : Control, ISupportInitialize
    {
        readonly TreeView view = new TreeView { Dock = DockStyle.Fill, HideSelection = false, FullRowSelect = true, BorderStyle = BorderStyle.None };
        readonly Label captionLabel = new Label { Dock = DockStyle.Top, Visible = false, TextAlign = ContentAlignment.MiddleCenter, Height = 22 };
        internal readonly List<TreeListNode> all = new List<TreeListNode>();
        object dataSource;
        IBindingList bindingList;
        TreeListNode focused;
        int updating;
        bool syncing, dirty;
        CriteriaOperator filter;
        string findText = "";

        public TreeList()
        {
            Nodes = new TreeListNodes(this, null);
            Columns = new TreeListColumnCollection(this);
            NodesIterator = new TreeListNodesIterator(this);
            Selection = new TreeListMultiSelection(this);
            OptionsView.changed = () => RefreshView();
            Controls.Add(view);
            Controls.Add(captionLabel);
            view.AfterSelect += (s, e) => { if (!syncing) FocusedNode = e.Node?.Tag as TreeListNode; };
            view.BeforeExpand += (s, e) =>
            {
                if (syncing || e.Node.Tag is not TreeListNode node) return;
                var args = new BeforeExpandEventArgs(node);
                BeforeExpand?.Invoke(this, args);
                if (!args.CanExpand) { e.Cancel = true; node.HasChildren = false; e.Node.Nodes.Clear(); return; }
                if (virtualMode && node.Nodes.Count == 0 && !node.childrenLoaded) LoadVirtualChildren(node);
                node.expanded = true;
                syncing = true;
                try { e.Node.Nodes.Clear(); AddViewNodes(e.Node.Nodes, node.Nodes); }
                finally { syncing = false; }
            };
            view.AfterExpand += (s, e) => { if (!syncing && e.Node.Tag is TreeListNode n) { n.expanded = true; AfterExpand?.Invoke(this, new NodeEventArgs(n)); } };
            view.AfterCollapse += (s, e) => { if (!syncing && e.Node.Tag is TreeListNode n) { n.expanded = false; AfterCollapse?.Invoke(this, new NodeEventArgs(n)); } };
            view.NodeMouseClick += (s, e) => { if (e.Button == MouseButtons.Right) view.SelectedNode = e.Node; };
            view.MouseDown += (s, e) => OnMouseDown(ToThis(e));
            view.MouseUp += (s, e) => OnMouseUp(ToThis(e));
            view.MouseClick += (s, e) => OnMouseClick(ToThis(e));
            view.DoubleClick += (s, e) => { var p = PointToClient(MousePosition); OnDoubleClick(new DXMouseEventArgs(MouseButtons.Left, 2, p.X, p.Y, 0)); };
            view.KeyDown += (s, e) => OnKeyDown(e);
            view.KeyUp += (s, e) => OnKeyUp(e);
            view.KeyPress += (s, e) => OnKeyPress(e);
            view.ItemDrag += (s, e) => { if (e.Item is TreeNode tn && tn.Tag is TreeListNode n) DoDragDrop(new List<TreeListNode> { n }, DragDropEffects.Move); };
            Size = new Size(200, 200);
        }
        MouseEventArgs ToThis(MouseEventArgs e) { var p = PointToClient(view.PointToScreen(e.Location)); return new DXMouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta); }

        public TreeListNodes Nodes { get; }
        public TreeListColumnCollection Columns { get; }
        public TreeListNodesIterator NodesIterator { get; }
        public TreeListMultiSelection Selection { get; }
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsFind OptionsFind { get; } = new TreeListOptionsFind();
        public TreeListOptionsCustomization OptionsCustomization { get; } = new TreeListOptionsCustomization();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public string KeyFieldName { get; set; } = "ID";
        public string ParentFieldName { get; set; } = "ParentID";
        public object RootValue { get; set; }
        public string PreviewFieldName { get; set; }
        public string Caption { get => captionLabel.Text; set => captionLabel.Text = value; }
        public object StateImageList { get; set; }
        public object SelectImageList { get; set; }
        public int TreeLevelWidth { get; set; }
        public TreeListViewStyle ViewStyle { get; set; }
        public bool EnableDynamicLoading { get; set; } = true;
        public IDXMenuManager MenuManager { get; set; }
        public int MinWidth { get; set; }
        public TreeListColumn FocusedColumn { get; set; }
        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        public event GetCustomNodeCellStyleEventHandler NodeCellStyle;
        public event GetStateImageEventHandler GetStateImage;
        public event VirtualTreeGetChildNodesEventHandler VirtualTreeGetChildNodes;
        public event VirtualTreeGetCellValueEventHandler VirtualTreeGetCellValue;
        public event BeforeExpandEventHandler BeforeExpand;
        public event NodeEventHandler AfterExpand;
        public event NodeEventHandler AfterCollapse;
        public event EditFormHiddenEventHandler EditFormHidden;
        public event CellValueChangedEventHandler CellValueChanged;
        public event CellValueChangedEventHandler CellValueChanging;

        // Data
        bool virtualMode => VirtualTreeGetChildNodes != null && dataSource != null && !(dataSource is IList) && !(dataSource is IListSource);
        public object DataSource
        {
            get => dataSource;
            set
            {
                if (bindingList != null) bindingList.ListChanged -= OnListChanged;
                dataSource = value;
                bindingList = dataSource as IBindingList;
                if (bindingList != null) bindingList.ListChanged += OnListChanged;
                RefreshDataSource();
            }
        }
        public string DataMember { get; set; } = "";
        void OnListChanged(object sender, ListChangedEventArgs e) { if (e.ListChangedType != ListChangedType.ItemChanged) RefreshDataSource(); else RefreshView(); }
        public void RefreshDataSource()
        {
            if (updating > 0) { dirty = true; return; }
            var keepRow = focused?.Row;
            var expandedRows = new HashSet<object>(all.Where(n => n.expanded && n.Row != null).Select(n => n.Row));
            ClearNodesCore();
            if (dataSource == null) { RefreshView(); return; }
            if (virtualMode)
            {
                var root = new VirtualTreeGetChildNodesInfo(dataSource);
                VirtualTreeGetChildNodes?.Invoke(this, root);
                foreach (var child in root.Children?.Cast<object>() ?? Enumerable.Empty<object>()) AddVirtualNode(child, null, expandedRows);
            }
            else
            {
                var list = ListBindingHelper.GetList(dataSource, DataMember) as IList ?? new ArrayList();
                if (Columns.Count == 0) PopulateColumns(list);
                var byKey = new Dictionary<object, TreeListNode>();
                var pending = new List<(TreeListNode node, object parent)>();
                foreach (var row in list)
                {
                    var node = NewNode(row, null);
                    var key = GetFieldValue(row, KeyFieldName);
                    if (key != null && !(key is DBNull)) byKey[key] = node;
                    pending.Add((node, GetFieldValue(row, ParentFieldName)));
                }
                foreach (var (node, parent) in pending)
                {
                    var isRoot = parent == null || parent is DBNull || Equals(parent, RootValue) || !byKey.TryGetValue(parent, out var p) || p == node;
                    var owner = isRoot ? Nodes : byKey[parent].Nodes;
                    node.ParentNode = isRoot ? null : byKey[parent];
                    owner.items.Add(node);
                }
                foreach (var n in all) if (n.Row != null && expandedRows.Contains(n.Row)) n.expanded = true;
            }
            RefreshView();
            var refocus = keepRow == null ? null : all.FirstOrDefault(n => Equals(n.Row, keepRow));
            SetFocused(refocus ?? Nodes.FirstOrDefault());
        }
        void PopulateColumns(IList list)
        {
            foreach (PropertyDescriptor pd in ListBindingHelper.GetListItemProperties(list))
                if (pd.IsBrowsable && pd.Name != KeyFieldName && pd.Name != ParentFieldName) Columns.AddVisible(pd.Name).Caption = pd.DisplayName;
        }
        // A collapsed node gets its children one level ahead (whether it has any, and the nodes a focus may look for).
        void AddVirtualNode(object row, TreeListNode parent, HashSet<object> expandedRows, bool ahead = true)
        {
            var node = NewNode(row, parent);
            (parent?.Nodes ?? Nodes).items.Add(node);
            if (expandedRows.Contains(row)) { node.expanded = true; LoadVirtualChildren(node, expandedRows); }
            else if (ahead) LoadVirtualChildren(node, expandedRows, false);
            else node.HasChildren = true;
        }
        void LoadVirtualChildren(TreeListNode node, HashSet<object> expandedRows = null, bool ahead = true)
        {
            node.childrenLoaded = true;
            var info = new VirtualTreeGetChildNodesInfo(node.Row);
            VirtualTreeGetChildNodes?.Invoke(this, info);
            foreach (var child in info.Children?.Cast<object>() ?? Enumerable.Empty<object>()) AddVirtualNode(child, node, expandedRows ?? new HashSet<object>(), ahead);
            node.HasChildren = node.Nodes.Count > 0;
        }
        TreeListNode NewNode(object row, TreeListNode parent)
        {
            var node = new TreeListNode(all.Count, this) { Row = row, ParentNode = parent };
            all.Add(node);
            return node;
        }
        internal static object GetFieldValue(object row, string field)
        {
            if (row == null || string.IsNullOrEmpty(field)) return null;
            object cur = row;
            foreach (var part in field.Split('.'))
            {
                if (cur == null || cur is DBNull) return null;
                var pd = TypeDescriptor.GetProperties(cur).Find(part, false) ?? TypeDescriptor.GetProperties(cur).Find(part, true);
                if (pd == null) return null;
                cur = pd.GetValue(cur);
            }
            return cur;
        }

        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            var node = NewNode(nodeData is object[] ? null : nodeData, parentNode);
            node.values = nodeData as object[];
            (parentNode?.Nodes ?? Nodes).items.Add(node);
            if (updating == 0) RefreshView(); else dirty = true;
            return node;
        }
        public TreeListNode AppendNode(object nodeData, int parentNodeId) => AppendNode(nodeData, FindNodeByID(parentNodeId));
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode, object tag) { var n = AppendNode(nodeData, parentNode); n.Tag = tag; return n; }
        public void DeleteNode(TreeListNode node) { (node.ParentNode?.Nodes ?? Nodes).items.Remove(node); if (focused == node) SetFocused(Nodes.FirstOrDefault()); RefreshView(); }
        void ClearNodesCore() { Nodes.items.Clear(); all.Clear(); focused = null; }
        public void ClearNodes() { var old = focused; ClearNodesCore(); RefreshView(); if (old != null) FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, null)); }
        public TreeListNode FindNodeByID(int id) => id >= 0 && id < all.Count ? all[id] : null;
        public TreeListNode FindNodeByKeyID(object key) => NodesIterator.All.FirstOrDefault(n => Equals(GetFieldValue(n.Row, KeyFieldName), key));
        public TreeListNode FindNodeByFieldValue(string fieldName, object value) => NodesIterator.All.FirstOrDefault(n => Equals(n.GetValue(fieldName), value));
        public object GetRow(int nodeId) { var n = FindNodeByID(nodeId); return n == null ? null : n.Row ?? n.values; }
        public object GetDataRecordByNode(TreeListNode node) => node?.Row ?? node?.values;
        public TreeListNode GetNodeByVisibleIndex(int index) => VisibleNodes().ElementAtOrDefault(index);
        public int GetVisibleIndexByNode(TreeListNode node) => VisibleNodes().ToList().IndexOf(node);
        IEnumerable<TreeListNode> VisibleNodes() { IEnumerable<TreeListNode> W(TreeListNodes ns) { foreach (var n in ns) { yield return n; if (n.Expanded) foreach (var c in W(n.Nodes)) yield return c; } } return W(Nodes); }

        internal object GetNodeValue(TreeListNode node, TreeListColumn column)
        {
            if (column == null) return null;
            if (node.values != null) { var i = Columns.IndexOf(column); return i >= 0 && i < node.values.Length ? node.values[i] : null; }
            if (virtualMode)
            {
                var info = new VirtualTreeGetCellValueInfo(node.Row, column);
                VirtualTreeGetCellValue?.Invoke(this, info);
                return info.CellData;
            }
            return GetFieldValue(node.Row, column.FieldName);
        }
        internal void SetNodeValue(TreeListNode node, TreeListColumn column, object value)
        {
            if (column == null) return;
            CellValueChanging?.Invoke(this, new CellValueChangedEventArgs(node, column, value));
            if (node.values != null) { var i = Columns.IndexOf(column); if (i >= 0 && i < node.values.Length) node.values[i] = value; }
            else if (node.Row != null)
            {
                var pd = TypeDescriptor.GetProperties(node.Row).Find(column.FieldName, false);
                if (pd != null && !pd.IsReadOnly) pd.SetValue(node.Row, DevExpress.XtraGrid.Views.Base.ColumnView.ConvertTo(value, pd.PropertyType));
            }
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(node, column, value));
            RefreshNode(node);
        }
        internal string GetDisplayText(TreeListNode node, TreeListColumn column)
        {
            var value = GetNodeValue(node, column);
            if (column.ColumnEdit != null) return column.ColumnEdit.GetDisplayText(value);
            return column.Format.GetDisplayText(value);
        }
        public object GetFocusedRowCellValue(TreeListColumn column) => focused == null ? null : GetNodeValue(focused, column);
        public object GetFocusedRowCellValue(string fieldName) => focused?.GetValue(fieldName);
        public void SetFocusedRowCellValue(TreeListColumn column, object value) { if (focused != null) SetNodeValue(focused, column, value); }
        public void SetFocusedRowCellValue(string fieldName, object value) { if (focused != null) SetNodeValue(focused, Columns.ColumnByFieldName(fieldName), value); }
        public string GetFocusedDisplayText() => focused == null || FocusedColumn == null ? "" : GetDisplayText(focused, FocusedColumn);

        // Filter and find: nodes that do not fit are hidden, with their ancestors kept for the fitting ones.
        public CriteriaOperator ActiveFilterCriteria { get => filter; set { filter = value; RefreshView(); } }
        public string ActiveFilterString { get => CriteriaOperator.ToString(filter); set => ActiveFilterCriteria = string.IsNullOrEmpty(value) ? null : CriteriaOperator.Parse(value); }
        public bool ActiveFilterEnabled { get; set; } = true;
        public string FindFilterText => findText;
        public void ApplyFindFilter(string text) { findText = text ?? ""; RefreshView(); }
        public void ClearFindFilter() => ApplyFindFilter("");
        bool Fits(TreeListNode node, ExpressionEvaluator evaluator)
        {
            if (evaluator != null) { try { if (node.Row == null || !evaluator.Fit(node.Row)) return false; } catch { return false; } }
            if (!string.IsNullOrEmpty(findText) && !Columns.Where(c => c.Visible).Any(c => GetDisplayText(node, c).IndexOf(findText, StringComparison.CurrentCultureIgnoreCase) >= 0)) return false;
            return true;
        }

        // View
        public void BeginUpdate() => updating++;
        public void EndUpdate() { if (--updating <= 0) { updating = 0; if (dirty) { dirty = false; RefreshDataSourceOrView(); } else RefreshView(); } }
        void RefreshDataSourceOrView() { if (dataSource != null) RefreshDataSource(); else RefreshView(); }
        public void BeginUnboundLoad() => BeginUpdate();
        public void EndUnboundLoad() => EndUpdate();
        public void BeginInit() => BeginUpdate();
        public void EndInit() => EndUpdate();
        public void LockReloadNodes() => BeginUpdate();
        public void UnlockReloadNodes() => EndUpdate();
        HashSet<TreeListNode> shown;
        internal void RefreshView()
        {
            if (updating > 0) { dirty = true; return; }
            captionLabel.Visible = OptionsView.ShowCaption && !string.IsNullOrEmpty(Caption);
            shown = null;
            ExpressionEvaluator evaluator = null;
            try { if (filter is not null && ActiveFilterEnabled) evaluator = new ExpressionEvaluator(null, filter); } catch { }
            if (evaluator != null || !string.IsNullOrEmpty(findText))
            {
                shown = new HashSet<TreeListNode>();
                foreach (var n in NodesIterator.All.ToList())
                    if (Fits(n, evaluator)) for (var p = n; p != null && shown.Add(p); p = p.ParentNode) { }
            }
            if (view.ImageList == null && StateImageList is ImageList il) view.ImageList = il;
            syncing = true;
            view.BeginUpdate();
            try
            {
                view.Nodes.Clear();
                AddViewNodes(view.Nodes, Nodes);
                if (focused?.viewNode != null) view.SelectedNode = focused.viewNode;
            }
            finally { view.EndUpdate(); syncing = false; }
        }
        // Sibling nodes in the order of the sorted columns (by SortIndex), else as added.
        IEnumerable<TreeListNode> Sorted(TreeListNodes nodes)
        {
            var sorts = Columns.Where(c => c.SortOrder != SortOrder.None).OrderBy(c => c.SortIndex < 0 ? int.MaxValue : c.SortIndex).ToList();
            if (sorts.Count == 0) return nodes;
            IOrderedEnumerable<TreeListNode> q = null;
            foreach (var c in sorts)
            {
                Func<TreeListNode, object> key = n => GetNodeValue(n, c) is object v && !(v is DBNull) ? v : null;
                var cmp = Comparer<object>.Create(CompareValues);
                q = q == null ? (c.SortOrder == SortOrder.Ascending ? nodes.OrderBy(key, cmp) : nodes.OrderByDescending(key, cmp))
                    : (c.SortOrder == SortOrder.Ascending ? q.ThenBy(key, cmp) : q.ThenByDescending(key, cmp));
            }
            return q;
        }
        static int CompareValues(object a, object b)
        {
            if (a == null || b == null) return a == null ? (b == null ? 0 : -1) : 1;
            if (a is string sa) return string.Compare(sa, Convert.ToString(b), StringComparison.CurrentCultureIgnoreCase);
            try { return Comparer<object>.Default.Compare(a, a.GetType() == b.GetType() ? b : Convert.ChangeType(b, a.GetType())); }
            catch { return string.Compare(Convert.ToString(a), Convert.ToString(b), StringComparison.CurrentCultureIgnoreCase); }
        }
        void AddViewNodes(TreeNodeCollection target, TreeListNodes nodes)
        {
            foreach (var node in Sorted(nodes))
            {
                if (shown != null && !shown.Contains(node)) continue;
                if (!node.Visible) continue;
                var tn = new TreeNode(NodeText(node)) { Tag = node };
                node.viewNode = tn;
                var appearance = new AppearanceObject();
                var first = Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).FirstOrDefault();
                NodeCellStyle?.Invoke(this, new GetCustomNodeCellStyleEventArgs(node, first, appearance));
                if (!appearance.ForeColor.IsEmpty) tn.ForeColor = appearance.ForeColor;
                if (!appearance.BackColor.IsEmpty) tn.BackColor = appearance.BackColor;
                if (appearance.Options.UseFont) tn.NodeFont = appearance.GetFont();
                if (GetStateImage != null)
                {
                    var e = new GetStateImageEventArgs(node, node.StateImageIndex);
                    GetStateImage(this, e);
                    tn.ImageIndex = tn.SelectedImageIndex = e.NodeImageIndex;
                }
                target.Add(tn);
                if (node.Expanded) { AddViewNodes(tn.Nodes, node.Nodes); tn.Expand(); }
                else if (node.Nodes.Count > 0 || node.HasChildren) tn.Nodes.Add(new TreeNode(""));
            }
        }
        string NodeText(TreeListNode node)
        {
            var cols = Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();
            if (cols.Count == 0) return node.values != null ? string.Join("  ", node.values) : Convert.ToString(node.Row);
            return string.Join("   ", cols.Select(c => GetDisplayText(node, c)).Where(t => !string.IsNullOrEmpty(t)));
        }
        public void RefreshNode(TreeListNode node) { if (node?.viewNode != null) node.viewNode.Text = NodeText(node); }
        public void ExpandAll() { foreach (var n in NodesIterator.All) n.expanded = true; RefreshView(); }
        public void CollapseAll() { foreach (var n in all) n.expanded = false; RefreshView(); }
        public void ExpandToLevel(int level) { foreach (var n in NodesIterator.All) n.expanded = n.Level < level; RefreshView(); }
        public void MakeNodeVisible(TreeListNode node)
        {
            if (node == null) return;
            var changed = false;
            for (var p = node.ParentNode; p != null; p = p.ParentNode) if (!p.expanded) { p.expanded = true; changed = true; }
            if (changed) RefreshView();
            node.viewNode?.EnsureVisible();
        }
        /// <summary>
        /// Does nothing in this stub, whereas DevExpress resizes the columns to fit their content.
        /// </summary>
        public void BestFitColumns() { }
        /// <summary>
        /// Empty here, since nodes are built when DataSource is set or RefreshDataSource runs;
        /// DevExpress uses this call to finish initializing the control at once.
        /// </summary>
        public void ForceInitialize() { }
        /// <summary>
        /// Does nothing, because this stub has no in-place cell editor, whereas DevExpress saves
        /// the active editor's value to the cell. Values change only through SetNodeValue,
        /// SetFocusedRowCellValue or the edit form.
        /// </summary>
        public void PostEditor() { }
        /// <summary>
        /// Does nothing here, whereas DevExpress closes the active in-place editor.
        /// </summary>
        public void CloseEditor() { }

        public TreeListNode FocusedNode
        {
            get => focused;
            set { if (value != focused) SetFocused(value); }
        }
        void SetFocused(TreeListNode node)
        {
            var old = focused;
            focused = node;
            if (node?.viewNode == null && node != null) MakeNodeVisible(node);
            syncing = true;
            try { view.SelectedNode = node?.viewNode; } finally { syncing = false; }
            if (old != node) FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, node));
        }

        /// <summary>
        /// Every hit on a row is reported as a Cell of the first visible column, whatever the X
        /// position, and a point outside any row gives None. DevExpress instead finds the column
        /// under the point and also reports buttons, the indicator and images.
        /// </summary>
        public TreeListHitInfo CalcHitInfo(Point point)
        {
            var p = view.PointToClient(PointToScreen(point));
            var tn = view.GetNodeAt(p);
            var info = new TreeListHitInfo();
            if (tn?.Tag is TreeListNode n && tn.Bounds.Top <= p.Y && p.Y < tn.Bounds.Bottom)
            {
                info.Node = n;
                var b = tn.Bounds;
                info.Bounds = new Rectangle(PointToClient(view.PointToScreen(new Point(0, b.Top))), new Size(view.ClientSize.Width, b.Height));
                info.HitInfoType = HitInfoType.Cell;
                info.Column = Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).FirstOrDefault();
            }
            return info;
        }

        // Edit form: a dialog with an editor for each visible column of the focused node.
        public void ShowEditForm()
        {
            var node = focused;
            if (node == null) return;
            var cols = Columns.Where(c => c.OptionsEditForm.Visible == DefaultBoolean.True || (c.OptionsEditForm.Visible == DefaultBoolean.Default && c.Visible)).ToList();
            using var form = new Form { StartPosition = FormStartPosition.CenterParent, Width = 500, ShowInTaskbar = false, MinimizeBox = false, MaximizeBox = false, Text = Caption ?? "" };
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true, Padding = new Padding(8) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize)); table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            var editors = new Dictionary<TreeListColumn, BaseEdit>();
            foreach (var c in cols)
            {
                var editor = c.ColumnEdit?.CreateEditor() ?? new TextEdit();
                editor.EditValue = GetNodeValue(node, c);
                var editable = OptionsBehavior.Editable && !OptionsBehavior.ReadOnly && c.OptionsColumn.AllowEdit && !c.OptionsColumn.ReadOnly;
                if (!editable) editor.Properties.ReadOnly = true;
                editor.Dock = DockStyle.Fill;
                table.Controls.Add(new Label { Text = c.GetCaption() + ":", AutoSize = true, Margin = new Padding(3, 6, 3, 3) });
                table.Controls.Add(editor);
                if (editable) editors[c] = editor;
            }
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 38 };
            var cancel = new Button { Text = "Ακύρωση", DialogResult = DialogResult.Cancel, Width = 90 };
            var ok = new Button { Text = "Ενημέρωση", DialogResult = DialogResult.OK, Width = 90 };
            buttons.Controls.Add(cancel); buttons.Controls.Add(ok);
            form.Controls.Add(table); form.Controls.Add(buttons);
            form.AcceptButton = ok; form.CancelButton = cancel;
            form.Height = Math.Min(cols.Count * 32 + 110, 700);
            var result = form.ShowDialog(FindForm());
            if (result == DialogResult.OK)
                foreach (var pair in editors) if (!Equals(pair.Value.EditValue, GetNodeValue(node, pair.Key))) SetNodeValue(node, pair.Key, pair.Value.EditValue);
            EditFormHidden?.Invoke(this, new EditFormHiddenEventArgs(result == DialogResult.OK ? EditFormResult.Update : EditFormResult.Cancel));
        }

        public void ShowCustomization()
        {
            var form = new Form { Text = "Στήλες", FormBorderStyle = FormBorderStyle.SizableToolWindow, StartPosition = FormStartPosition.CenterParent, Size = new Size(240, 360), ShowInTaskbar = false };
            var list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };
            foreach (var c in Columns) list.Items.Add(c, c.Visible);
            list.ItemCheck += (s, e) => { ((TreeListColumn)list.Items[e.Index]).Visible = e.NewValue == CheckState.Checked; BeginInvoke(new Action(RefreshView)); };
            form.Controls.Add(list);
            form.Show(FindForm());
        }

        // Layout and export.
        public void SaveLayoutToStream(Stream stream)
        {
            new XElement("TreeListLayout", new XElement("Filter", ActiveFilterString ?? ""), Columns.Select(c => new XElement("Column",
                new XAttribute("Name", c.Name ?? ""), new XAttribute("FieldName", c.FieldName ?? ""), new XAttribute("Visible", c.Visible),
                new XAttribute("VisibleIndex", c.VisibleIndex), new XAttribute("Width", c.Width), new XAttribute("SortOrder", c.SortOrder)))).Save(stream);
        }
        public void RestoreLayoutFromStream(Stream stream)
        {
            XElement xml;
            try { xml = XElement.Load(stream); } catch (System.Xml.XmlException) { return; }
            foreach (var e in xml.Elements("Column"))
            {
                var name = (string)e.Attribute("Name");
                var col = (!string.IsNullOrEmpty(name) ? Columns.FirstOrDefault(c => c.Name == name) : null) ?? Columns.ColumnByFieldName((string)e.Attribute("FieldName"));
                if (col == null) continue;
                col.Width = (int?)e.Attribute("Width") ?? col.Width;
                col.VisibleIndex = (int?)e.Attribute("VisibleIndex") ?? col.VisibleIndex;
                col.Visible = (bool?)e.Attribute("Visible") ?? col.Visible;
                if (Enum.TryParse((string)e.Attribute("SortOrder"), out SortOrder so)) col.SortOrder = so;
            }
            var f = (string)xml.Element("Filter");
            try { filter = string.IsNullOrEmpty(f) ? null : CriteriaOperator.Parse(f); } catch { }
            RefreshView();
        }
        public void SaveLayoutToXml(string path) { using var s = File.Create(path); SaveLayoutToStream(s); }
        public void RestoreLayoutFromXml(string path) { using var s = File.OpenRead(path); RestoreLayoutFromStream(s); }
        List<string> Lines(string separator)
        {
            var cols = Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();
            var lines = new List<string> { string.Join(separator, cols.Select(c => c.GetCaption())) };
            foreach (var n in NodesIterator.All) lines.Add(new string(' ', n.Level * 2) + string.Join(separator, cols.Select(c => GetDisplayText(n, c))));
            return lines;
        }
        public void ExportToCsv(string path) => File.WriteAllLines(path, Lines(","), new UTF8Encoding(true));
        public void ExportToText(string path) => File.WriteAllLines(path, Lines("\t"), new UTF8Encoding(true));
        string Html() => "<html><head><meta charset=\"utf-8\"></head><body><pre>" + System.Net.WebUtility.HtmlEncode(string.Join("\n", Lines("\t"))) + "</pre></body></html>";
        public void ExportToHtml(string path) => File.WriteAllText(path, Html(), Encoding.UTF8);
        public void ExportToMht(string path) => File.WriteAllText(path, "MIME-Version: 1.0\r\nContent-Type: text/html; charset=\"utf-8\"\r\n\r\n" + Html(), Encoding.UTF8);
        /// <summary>
        /// The options argument is ignored and the same single-page HTML is written.
        /// </summary>
        public void ExportToMht(string path, MhtExportOptions options) => ExportToMht(path);
        // The header row, then the shown nodes (the first column indented by level): numbers, dates and flags as values, the rest as shown.
        List<object[]> Cells()
        {
            var cols = Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();
            var rows = new List<object[]> { cols.Select(c => (object)c.GetCaption()).ToArray() };
            foreach (var n in NodesIterator.All)
                rows.Add(cols.Select((c, i) => i == 0 && n.Level > 0 ? new string(' ', n.Level * 2) + GetDisplayText(n, c) : DevExpress.XtraGrid.TableExport.Cell(GetNodeValue(n, c), GetDisplayText(n, c), c.ColumnEdit)).ToArray());
            return rows;
        }
        // The old binary format has no writer here: an HTML page, which spreadsheet programs open.
        public void ExportToXls(string path) => ExportToHtml(path);
        public void ExportToXlsx(string path) { using var s = File.Create(path); DocumentWriter.WriteXlsx(s, Cells(), string.IsNullOrEmpty(Caption) ? "Sheet1" : Caption); }
        public void ExportToRtf(string path) => File.WriteAllText(path, @"{\rtf1\ansi " + string.Concat(Lines("\t").Select(l => string.Concat(l.Select(ch => ch > 127 ? @"\u" + (short)ch + "?" : ch == '\\' || ch == '{' || ch == '}' ? "\\" + ch : ch.ToString())) + @"\par ")) + "}", Encoding.ASCII);
        public void ExportToDocx(string path) { using var s = File.Create(path); DocumentWriter.WriteDocx(s, DevExpress.XtraGrid.TableExport.DocxTable(Caption, Cells())); }
        public void ExportToPdf(string path) { using var s = File.Create(path); DocumentWriter.WritePdf(s, DevExpress.XtraGrid.TableExport.TextLines(Cells()), Caption); }
        // The nodes as text lines in the plain preview window that the reports use (PrintPreviewDialog draws nothing under
        // Mono without a printer).
        public void ShowPrintPreview()
        {
            using var form = DocumentWriter.PreviewForm(Caption, () => Lines("   "), (lines, printer) => DocumentWriter.Print(lines, printer, Caption));
            form.ShowDialog(FindForm());
        }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListOptionsColumn { public bool AllowEdit { get; set; } = true; public bool ReadOnly { get; set; } public bool AllowSort { get; set; } = true; public bool ShowInCustomizationForm { get; set; } = true; public bool AllowFocus { get; set; } = true; }
    public class TreeListOptionsColumnEditForm { public DefaultBoolean Visible { get; set; } public int VisibleIndex { get; set; } public bool StartNewRow { get; set; } }

    public class TreeListColumn : Component
    {
        internal TreeList tree;
        bool visible;
        int visibleIndex = -1;
        public string Name { get; set; } = "";
        public string FieldName { get; set; } = "";
        public string Caption { get; set; }
        public string GetCaption() => !string.IsNullOrEmpty(Caption) ? Caption : FieldName;
        public bool Visible { get => visible; set { visible = value; if (!value) visibleIndex = -1; else if (visibleIndex < 0) visibleIndex = tree?.Columns.Count(c => c.visible && c != this) ?? 0; } }
        public int VisibleIndex { get => visible ? visibleIndex : -1; set { visibleIndex = value; visible = value >= 0; } }
        public int AbsoluteIndex => tree?.Columns.IndexOf(this) ?? -1;
        /// <summary>
        /// Width and MinWidth are only stored and saved in the layout. The TreeView shows each node
        /// as one joined text line, so unlike DevExpress they do not size any column.
        /// </summary>
        public int Width { get; set; } = 75;
        public int MinWidth { get; set; }
        public int SortIndex { get; set; } = -1;
        public SortOrder SortOrder { get => sortOrder; set { sortOrder = value; tree?.RefreshView(); } }
        SortOrder sortOrder;
        public RepositoryItem ColumnEdit { get; set; }
        public FormatInfo Format { get; } = new FormatInfo();
        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
        public TreeListOptionsColumnEditForm OptionsEditForm { get; } = new TreeListOptionsColumnEditForm();
        public AppearanceObjectEx AppearanceCell { get; } = new AppearanceObjectEx();
        public AppearanceObjectEx AppearanceHeader { get; } = new AppearanceObjectEx();
        public UnboundColumnType UnboundType { get; set; }
        public Type UnboundDataType { get; set; }
        public object Tag { get; set; }
        public TreeList TreeList => tree;
        /// <summary>
        /// Does nothing, whereas DevExpress widens or narrows the column to fit its content.
        /// </summary>
        public void BestFit() { }
        public override string ToString() => GetCaption();
    }

    public class TreeListColumnCollection : IEnumerable<TreeListColumn>
    {
        readonly List<TreeListColumn> items = new List<TreeListColumn>();
        readonly TreeList tree;
        public TreeListColumnCollection(TreeList tree) { this.tree = tree; }
        public int Count => items.Count;
        public TreeListColumn this[int index] => items[index];
        public TreeListColumn this[string fieldName] => ColumnByFieldName(fieldName);
        public TreeListColumn ColumnByFieldName(string fieldName) => items.FirstOrDefault(c => c.FieldName == fieldName);
        public TreeListColumn ColumnByName(string name) => items.FirstOrDefault(c => c.Name == name);
        public TreeListColumn Add() => Add(new TreeListColumn());
        public TreeListColumn Add(TreeListColumn column) { column.tree = tree; items.Add(column); tree.RefreshView(); return column; }
        public TreeListColumn AddField(string fieldName) => Add(new TreeListColumn { FieldName = fieldName, Name = "col" + fieldName });
        public TreeListColumn AddVisible(string fieldName) { var c = AddField(fieldName); c.Visible = true; return c; }
        public TreeListColumn AddVisible(string fieldName, string caption) { var c = AddVisible(fieldName); c.Caption = caption; return c; }
        public void AddRange(TreeListColumn[] columns) { foreach (var c in columns) { c.tree = tree; items.Add(c); } tree.RefreshView(); }
        public void Remove(TreeListColumn column) { items.Remove(column); tree.RefreshView(); }
        public void Clear() { items.Clear(); tree.RefreshView(); }
        public int IndexOf(TreeListColumn column) => items.IndexOf(column);
        public void ForEach(Action<TreeListColumn> action) => items.ToList().ForEach(action);
        public IEnumerator<TreeListColumn> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode
    {
        internal bool expanded, childrenLoaded;
        internal object[] values;
        internal TreeNode viewNode;
        bool hasChildren;
        internal TreeListNode(int id, TreeList tree) { Id = id; TreeList = tree; Nodes = new TreeListNodes(tree, this); }
        public int Id { get; }
        public TreeList TreeList { get; }
        public object Tag { get; set; }
        internal object Row { get; set; }
        public TreeListNode ParentNode { get; internal set; }
        public TreeListNodes Nodes { get; }
        public TreeListNodes RootNodes => TreeList.Nodes;
        public int Level => ParentNode == null ? 0 : ParentNode.Level + 1;
        public bool HasChildren { get => hasChildren || Nodes.Count > 0; set => hasChildren = value; }
        public bool Expanded
        {
            get => expanded;
            set
            {
                if (expanded == value) return;
                if (value && TreeList != null && viewNode != null) { viewNode.Expand(); return; }
                expanded = value;
                if (!value) viewNode?.Collapse();
                else TreeList?.RefreshView();
            }
        }
        public bool Visible { get; set; } = true;
        /// <summary>
        /// Checked and CheckState are two separate values that never update each other, unlike
        /// DevExpress, where Checked reflects CheckState. No check box is drawn for either.
        /// </summary>
        public bool Checked { get; set; }
        public CheckState CheckState { get; set; }
        /// <summary>
        /// Setting false does nothing here, unlike DevExpress, where it removes the node from the
        /// selection.
        /// </summary>
        public bool Selected { get => TreeList.FocusedNode == this; set { if (value) TreeList.FocusedNode = this; } }
        public bool Focused => TreeList.FocusedNode == this;
        public int ImageIndex { get; set; } = -1;
        public int SelectImageIndex { get; set; } = -1;
        public int StateImageIndex { get; set; } = -1;
        public TreeListNode FirstNode => Nodes.FirstOrDefault();
        public TreeListNode LastNode => Nodes.LastOrDefault();
        public TreeListNode NextNode { get { var s = ParentNode?.Nodes ?? TreeList.Nodes; var i = s.IndexOf(this); return i >= 0 && i + 1 < s.Count ? s[i + 1] : null; } }
        public TreeListNode PrevNode { get { var s = ParentNode?.Nodes ?? TreeList.Nodes; var i = s.IndexOf(this); return i > 0 ? s[i - 1] : null; } }
        public void Expand() => Expanded = true;
        public void Expand(bool recursive) { if (recursive) ExpandAll(); else Expanded = true; }
        public void Collapse() => Expanded = false;
        public void ExpandAll() { foreach (var n in new[] { this }.Concat(TreeList.NodesIterator.All.Where(x => IsAncestorOf(x)))) n.expanded = true; TreeList.RefreshView(); }
        bool IsAncestorOf(TreeListNode node) { for (var p = node.ParentNode; p != null; p = p.ParentNode) if (p == this) return true; return false; }
        public object GetValue(TreeListColumn column) => TreeList.GetNodeValue(this, column);
        public object GetValue(string fieldName) { var c = TreeList.Columns.ColumnByFieldName(fieldName); return c != null ? TreeList.GetNodeValue(this, c) : TreeList.GetFieldValue(Row, fieldName); }
        public object GetValue(int columnIndex) => columnIndex >= 0 && columnIndex < TreeList.Columns.Count ? GetValue(TreeList.Columns[columnIndex]) : null;
        public void SetValue(TreeListColumn column, object value) => TreeList.SetNodeValue(this, column, value);
        public void SetValue(string fieldName, object value) => TreeList.SetNodeValue(this, TreeList.Columns.ColumnByFieldName(fieldName), value);
        public string GetDisplayText(TreeListColumn column) => TreeList.GetDisplayText(this, column);
        public string GetDisplayText(string fieldName) { var c = TreeList.Columns.ColumnByFieldName(fieldName); return c == null ? Convert.ToString(GetValue(fieldName)) : TreeList.GetDisplayText(this, c); }
        public object this[object columnId] { get => columnId is TreeListColumn c ? GetValue(c) : columnId is string s ? GetValue(s) : columnId is int i ? GetValue(i) : null; set { if (columnId is TreeListColumn c) SetValue(c, value); else if (columnId is string s) SetValue(s, value); } }
    }

    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        internal readonly List<TreeListNode> items = new List<TreeListNode>();
        readonly TreeList tree;
        internal TreeListNodes(TreeList tree, TreeListNode owner) { this.tree = tree; ParentNode = owner; }
        public TreeListNode ParentNode { get; }
        public TreeList TreeList => tree;
        public int Count => items.Count;
        public TreeListNode this[int index] => items[index];
        public TreeListNode FirstNode => items.FirstOrDefault();
        public TreeListNode LastNode => items.LastOrDefault();
        public int IndexOf(TreeListNode node) => items.IndexOf(node);
        public TreeListNode Add(object nodeData) => tree.AppendNode(nodeData, ParentNode);
        public void Remove(TreeListNode node) => tree.DeleteNode(node);
        public void Clear() { items.Clear(); tree.RefreshView(); }
        public IEnumerator<TreeListNode> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }
}

namespace DevExpress.XtraTreeList.Nodes.Operations
{
    public abstract class TreeListOperation
    {
        public abstract void Execute(TreeListNode node);
        public virtual bool NeedsVisitChildren(TreeListNode node) => true;
        public virtual bool CanContinueIteration(TreeListNode node) => true;
    }
}
