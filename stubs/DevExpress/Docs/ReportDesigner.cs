// Stand-in for DevExpress XtraReports UserDesigner: a plain designer window (tree of bands and controls, property grid, save through command handlers)
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraReports.UI;

namespace DevExpress.XtraReports.UserDesigner
{
    public enum ReportCommand { None, NewReport, NewReportWizard, OpenFile, SaveFile, SaveFileAs, SaveAll, Closing, Exit, PreviewReport, ViewCode, LoadReportedFieldsFromDataSource, SelectReportDataSource, AddNewDataSource, Undo, Redo, Cut, Copy, Paste, Delete, InsertBand, ShowPreviewTab, ShowDesignerTab }
    [Flags] public enum CommandVisibility { None = 0, Verb = 1, Toolbar = 2, ContextMenu = 4, All = 7 }
    public enum ReportState { None, Opening, Opened, Changed, Saved, Closing }

    public interface ICommandHandler
    {
        void HandleCommand(ReportCommand command, object[] args);
        bool CanHandleCommand(ReportCommand command, ref bool useNextHandler);
    }

    public class DesignerLoadedEventArgs : EventArgs
    {
        public DesignerLoadedEventArgs(IServiceProvider designerHost) { DesignerHost = designerHost; }
        public IServiceProvider DesignerHost { get; }
    }

    public delegate void DesignerLoadedEventHandler(object sender, DesignerLoadedEventArgs e);

    public class XRDesignPanel : Panel
    {
        readonly List<ICommandHandler> _handlers = [];
        readonly TreeView _tree = new() { Dock = DockStyle.Left, Width = 280, HideSelection = false };
        readonly PropertyGrid _grid = new() { Dock = DockStyle.Fill };
        readonly ToolStrip _bar = new() { Dock = DockStyle.Top };
        readonly Dictionary<ReportCommand, CommandVisibility> _visibility;
        XtraReport _report;

        public XRDesignPanel() : this(new Dictionary<ReportCommand, CommandVisibility>()) { }
        internal XRDesignPanel(Dictionary<ReportCommand, CommandVisibility> visibility)
        {
            _visibility = visibility;
            Controls.Add(_grid);
            Controls.Add(_tree);
            Controls.Add(_bar);
            _tree.AfterSelect += (_, e) => _grid.SelectedObject = e.Node?.Tag;
            _grid.PropertyValueChanged += (_, _) => { ReportState = ReportState.Changed; Refill(); };
            Button(ReportCommand.SaveFile, "Αποθήκευση");
            Button(ReportCommand.PreviewReport, "Προεπισκόπηση");
            _bar.Items.Add(new ToolStripButton("Νέα ετικέτα", null, (_, _) => AddLabel()));
            _bar.Items.Add(new ToolStripButton("Διαγραφή", null, (_, _) => ExecCommand(ReportCommand.Delete)));
        }

        void Button(ReportCommand command, string text)
        {
            if (_visibility.TryGetValue(command, out CommandVisibility v) && v == CommandVisibility.None) return;
            _bar.Items.Add(new ToolStripButton(text, null, (_, _) => ExecCommand(command)));
        }

        public XtraReport Report => _report;
        public ReportState ReportState { get; set; }
        public event EventHandler ReportStateChanged;

        // A report with no bands gets the designer's default ones: the top margin, the detail band and the bottom margin.
        public void OpenReport(XtraReport report)
        {
            _report = report;
            if (report != null && report.Bands.Count == 0)
                report.Bands.AddRange([new TopMarginBand { Name = "TopMargin", HeightF = report.Margins.Top }, new DetailBand { Name = "Detail" }, new BottomMarginBand { Name = "BottomMargin", HeightF = report.Margins.Bottom }]);
            ReportState = ReportState.Opened;
            Refill();
        }

        void Refill()
        {
            object selected = _tree.SelectedNode?.Tag;
            _tree.BeginUpdate();
            _tree.Nodes.Clear();
            if (_report != null) _tree.Nodes.Add(Node(_report));
            _tree.ExpandAll();
            _tree.EndUpdate();
            _tree.SelectedNode = Find(_tree.Nodes, selected) ?? (_tree.Nodes.Count > 0 ? _tree.Nodes[0] : null);
            ReportStateChanged?.Invoke(this, EventArgs.Empty);
        }

        static TreeNode Find(TreeNodeCollection nodes, object tag)
        {
            foreach (TreeNode n in nodes)
            {
                if (n.Tag == tag) return n;
                if (Find(n.Nodes, tag) is TreeNode found) return found;
            }
            return null;
        }

        static TreeNode Node(XRControl control)
        {
            string text = string.IsNullOrEmpty(control.Text) ? control.ExpressionBindings.FirstOrDefault()?.Expression : control.Text;
            TreeNode node = new($"{control.GetType().Name} {control.Name} {text}".Trim()) { Tag = control };
            foreach (XRControl child in control.Controls) node.Nodes.Add(Node(child));
            if (control is XtraReportBase owner) foreach (Band band in owner.Bands) node.Nodes.Add(Node(band));
            return node;
        }

        void AddLabel()
        {
            XRControl target = _tree.SelectedNode?.Tag as XRControl;
            while (target != null && target is not Band) target = target.Parent;
            // With the report itself chosen, the label goes into its detail band.
            if (target is XtraReport report) target = report.Bands.OfType<DetailBand>().FirstOrDefault();
            if (target == null) return;
            target.Controls.Add(new XRLabel { Name = "label" + (target.Controls.Count + 1), Text = "label", BoundsF = new RectangleF(0, 0, 100, 23) });
            ReportState = ReportState.Changed;
            Refill();
        }

        public void AddCommandHandler(ICommandHandler handler) => _handlers.Insert(0, handler);
        public void RemoveCommandHandler(ICommandHandler handler) => _handlers.Remove(handler);

        public void ExecCommand(ReportCommand command) => ExecCommand(command, []);
        public void ExecCommand(ReportCommand command, object[] args)
        {
            foreach (ICommandHandler handler in _handlers.ToList())
            {
                bool useNext = false;
                if (handler.CanHandleCommand(command, ref useNext)) { handler.HandleCommand(command, args); return; }
                if (!useNext) return;
            }
            switch (command)
            {
                case ReportCommand.PreviewReport: _report?.ShowPreview(); break;
                case ReportCommand.Delete:
                    if (_tree.SelectedNode?.Tag is XRControl c && c.Parent != null && c is not XtraReport)
                    {
                        if (c is Band b && c.Parent is XtraReportBase owner) owner.Bands.Remove(b); else c.Parent.Controls.Remove(c);
                        ReportState = ReportState.Changed;
                        Refill();
                    }
                    break;
                case ReportCommand.SaveFile:
                case ReportCommand.SaveFileAs:
                    using (SaveFileDialog dialog = new() { Filter = "Report layout (*.repx)|*.repx" })
                        if (_report != null && dialog.ShowDialog(this) == DialogResult.OK) { _report.SaveLayoutToXml(dialog.FileName); ReportState = ReportState.Saved; }
                    break;
            }
        }
    }

    public class XRDesignMdiController : Component
    {
        readonly Dictionary<ReportCommand, CommandVisibility> _visibility = [];
        public XRDesignMdiController() { }
        public XRDesignMdiController(IContainer container) { container?.Add(this); }
        public Form Form { get; set; }
        public XRDesignPanel ActiveDesignPanel { get; private set; }
        public event DesignerLoadedEventHandler DesignPanelLoaded;

        public void SetCommandVisibility(ReportCommand command, CommandVisibility visibility) => _visibility[command] = visibility;
        public void SetCommandVisibility(ReportCommand[] commands, CommandVisibility visibility) { foreach (ReportCommand c in commands) SetCommandVisibility(c, visibility); }
        public CommandVisibility GetCommandVisibility(ReportCommand command) => _visibility.TryGetValue(command, out CommandVisibility v) ? v : CommandVisibility.All;

        public void OpenReport(XtraReport report)
        {
            bool created = Form == null;
            if (created) Form = new Form { Text = report?.DisplayName ?? string.Empty, Width = 1000, Height = 700 };
            Control host = Form;
            ActiveDesignPanel?.Dispose();
            ActiveDesignPanel = new XRDesignPanel(_visibility) { Dock = DockStyle.Fill };
            host.Controls.Add(ActiveDesignPanel);
            ActiveDesignPanel.BringToFront();
            ActiveDesignPanel.OpenReport(report);
            DesignPanelLoaded?.Invoke(ActiveDesignPanel, new DesignerLoadedEventArgs(null));
            if (created) Form.Show();
        }
    }
}
