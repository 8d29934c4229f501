// Stand-in for DevExpress expression editor: column and parameter infos, the editor context, model, presenter, view and controls (a text box with a tree of columns, parameters and functions)
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Data.Controls.ExpressionEditor;
using DevExpress.DataAccess.UI.Native;
using DevExpress.LookAndFeel;
using DevExpress.XtraLayout;

namespace DevExpress.Data.Filtering.Exceptions { internal static class Placeholder { } }

namespace DevExpress.Data.Browsing
{
    public class DataContext : IDisposable
    {
        public DataContext() : this(false) { }
        public DataContext(bool suppressListFilling) { SuppressListFilling = suppressListFilling; }
        public bool SuppressListFilling { get; }
        public virtual void Dispose() { }
    }
}

namespace DevExpress.Data.Browsing.Design
{
    public interface ITypeSpecificsService { }

    public class PropertiesProvider : IDisposable
    {
        public PropertiesProvider() { }
        public PropertiesProvider(DevExpress.Data.Browsing.DataContext dataContext, ITypeSpecificsService serv) { DataContext = dataContext; TypeSpecificsService = serv; }
        public DevExpress.Data.Browsing.DataContext DataContext { get; }
        public ITypeSpecificsService TypeSpecificsService { get; }
        public virtual void Dispose() { }
    }
}

namespace DevExpress.Data.Controls.ExpressionEditor
{
    public class ColumnInfo
    {
        public ColumnInfo() { }
        public ColumnInfo(string category) { Category = category; }
        public ColumnInfo(ColumnInfo other)
        {
            Name = other.Name; Category = other.Category; Type = other.Type; Description = other.Description; Parent = other.Parent;
            Children.AddRange(other.Children);
        }
        public string Name { get; set; }
        public string Category { get; set; }
        public Type Type { get; set; }
        public string Description { get; set; }
        public ColumnInfo Parent { get; set; }
        public List<ColumnInfo> Children { get; } = [];
        public override string ToString() => Name;
    }

    public class ParameterInfo
    {
        public ParameterInfo(string name, Type type) { Name = name; Type = type; }
        public ParameterInfo(IParameter parameter) : this(parameter.Name, parameter.Type) { Value = parameter.Value; }
        public string Name { get; set; }
        public Type Type { get; set; }
        public object Value { get; set; }
        public override string ToString() => Name;
    }

    public interface IExpressionEditorColorProvider { Color GetColor(string element); }

    public interface ICriteriaOperatorValidatorProvider { string Validate(string expression); }

    // Checks that every [name] in the expression is a known column (dotted paths through the children).
    public class CustomValidatorProvider : ICriteriaOperatorValidatorProvider
    {
        readonly List<ColumnInfo> _columns;
        public CustomValidatorProvider(IEnumerable<ColumnInfo> columns) { _columns = columns?.ToList() ?? []; }
        public string Validate(string expression)
        {
            if (string.IsNullOrWhiteSpace(expression)) return null;
            try { DevExpress.Data.Filtering.CriteriaOperator.Parse(expression); }
            catch (Exception e) { return e.Message; }
            foreach (Match m in Regex.Matches(Regex.Replace(expression, "'(?:''|[^'])*'", "''"), @"\[([^\]]+)\]"))
            {
                IEnumerable<ColumnInfo> level = _columns;
                foreach (string part in m.Groups[1].Value.Split('.'))
                {
                    ColumnInfo found = level.FirstOrDefault(c => string.Equals(c.Name, part, StringComparison.OrdinalIgnoreCase));
                    if (found == null) return $"Unknown field: [{m.Groups[1].Value}]";
                    level = found.Children;
                }
            }
            return null;
        }
    }

    public class ExpressionEditorContext
    {
        public List<ColumnInfo> Columns { get; } = [];
        public List<ParameterInfo> Parameters { get; } = [];
        public List<string> Functions { get; } = [];
        public ICriteriaOperatorValidatorProvider CriteriaOperatorValidatorProvider { get; set; }
        public IExpressionEditorColorProvider ColorProvider { get; set; }
    }

    public static class ExpressionEditorContextHelper
    {
        static readonly string[] Functions = ["Iif(, , )", "IsNull()", "IsNullOrEmpty()", "Concat(, )", "FormatString('{0}', )", "Trim()", "Upper()", "Lower()", "Len()", "Substring(, , )",
            "Contains(, )", "StartsWith(, )", "EndsWith(, )", "ToStr()", "ToInt()", "ToDecimal()", "Round()", "Abs()", "Now()", "Today()", "AddDays(, )", "AddMonths(, )", "GetYear()", "GetMonth()", "GetDay()"];
        public static ExpressionEditorContext CreateContext(bool addFunctions, bool addAggregates, IExpressionEditorColorProvider colorProvider)
        {
            ExpressionEditorContext context = new() { ColorProvider = colorProvider };
            if (addFunctions) context.Functions.AddRange(Functions);
            if (addAggregates) context.Functions.AddRange(["Count()", "Sum()", "Min()", "Max()", "Avg()", "Exists()"]);
            return context;
        }
    }

    public class ExpressionEditorModel
    {
        public ExpressionEditorModel(string expression) { ExpressionString = expression; }
        public string ExpressionString { get; set; }
    }

    public interface IExpressionEditorView
    {
        ExpressionEditor.ExpressionEditorControlBase EditorControl { get; }
        bool ShowEditor();
        void Close();
    }
}

namespace DevExpress.Data.Controls.ExpressionEditor.ExpressionEditor
{
    public abstract class ExpressionEditorControlBase : UserControl { }
}

namespace DevExpress.DataAccess.ExpressionEditor
{
    public class ExpressionEditorPresenter
    {
        readonly ExpressionEditorModel _model;
        readonly IExpressionEditorView _view;
        readonly ExpressionEditorContext _context;
        public ExpressionEditorPresenter(ExpressionEditorModel model, IExpressionEditorView view, Func<string, object> createDisplayCriteria, ExpressionEditorContext context)
        { _model = model; _view = view; _context = context; }

        public void InitView()
        {
            if (_view.EditorControl is DevExpress.DataAccess.UI.ExpressionEditor.ExpressionEditorControl editor) editor.Init(_context, _model.ExpressionString);
        }

        public bool Run()
        {
            var editor = _view.EditorControl as DevExpress.DataAccess.UI.ExpressionEditor.ExpressionEditorControl;
            while (_view.ShowEditor())
            {
                string text = editor?.Expression ?? _model.ExpressionString;
                string error = _context?.CriteriaOperatorValidatorProvider?.Validate(text);
                if (error != null) { MessageBox.Show(error, "Expression", MessageBoxButtons.OK, MessageBoxIcon.Warning); continue; }
                _model.ExpressionString = text;
                return true;
            }
            return false;
        }
    }
}

namespace DevExpress.DataAccess.UI.Native { internal static class Placeholder { } }

namespace DevExpress.DataAccess.UI.Native.ExpressionEditor
{
    public class ExpressionEditorColorProvider : IExpressionEditorColorProvider
    {
        public ExpressionEditorColorProvider(DevExpress.Skins.ISkinProvider lookAndFeel) { SkinProvider = lookAndFeel; }
        public DevExpress.Skins.ISkinProvider SkinProvider { get; }
        /// <summary>
        /// Colors here are fixed per element name and the skin provider is only stored, unlike the
        /// DevExpress provider, which takes its colors from the skin.
        /// </summary>
        public virtual Color GetColor(string element) => element switch { "Field" => Color.Blue, "Function" => Color.Purple, "String" => Color.Brown, "Parameter" => Color.DarkGreen, _ => SystemColors.WindowText };
    }
}

namespace DevExpress.DataAccess.UI.ExpressionEditor
{
    public class ExpressionDocumentationControl : UserControl
    {
        readonly TextBox _text = new() { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical };
        public ExpressionDocumentationControl(IExpressionEditorColorProvider colorProvider)
        {
            ColorProvider = colorProvider;
            Controls.Add(_text);
        }
        public IExpressionEditorColorProvider ColorProvider { get; }
        public virtual void ShowDescription(string title, string description) => _text.Text = title + Environment.NewLine + description;
    }

    public class ExpressionEditorControl : DevExpress.Data.Controls.ExpressionEditor.ExpressionEditor.ExpressionEditorControlBase
    {
        /// <summary>
        /// The context's color provider is never read by this control, so the expression shows as
        /// plain monospaced text, without the syntax coloring of the DevExpress editor.
        /// </summary>
        readonly TextBox _text = new() { Multiline = true, Dock = DockStyle.Top, Height = 90, ScrollBars = ScrollBars.Vertical, Font = new Font(FontFamily.GenericMonospace, 10f) };
        readonly TreeView _tree = new() { Dock = DockStyle.Left, Width = 320 };
        ExpressionDocumentationControl _documentation;

        public ExpressionEditorControl() { Size = new Size(760, 420); }

        protected virtual ExpressionDocumentationControl CreateDocumentationControl() => new(null);

        public string Expression { get => _text.Text; set => _text.Text = value; }

        internal void Init(ExpressionEditorContext context, string expression)
        {
            _documentation = CreateDocumentationControl();
            _documentation.Dock = DockStyle.Fill;
            Controls.Add(_documentation);
            Controls.Add(_tree);
            Controls.Add(_text);
            _text.Text = expression;
            TreeNode fields = _tree.Nodes.Add("Fields"), parameters = _tree.Nodes.Add("Parameters"), functions = _tree.Nodes.Add("Functions");
            foreach (ColumnInfo column in context?.Columns ?? []) fields.Nodes.Add(Node(column, null));
            foreach (ParameterInfo parameter in context?.Parameters ?? []) parameters.Nodes.Add(new TreeNode(parameter.Name) { Tag = "?" + parameter.Name, ToolTipText = parameter.Type?.Name });
            foreach (string function in context?.Functions ?? []) functions.Nodes.Add(new TreeNode(function) { Tag = function });
            fields.Expand();
            _tree.AfterSelect += (_, e) => _documentation.ShowDescription(e.Node.Text, e.Node.ToolTipText);
            _tree.NodeMouseDoubleClick += (_, e) =>
            {
                if (e.Node.Tag is not string insert) return;
                int at = _text.SelectionStart;
                _text.Text = _text.Text.Remove(at, _text.SelectionLength).Insert(at, insert);
                _text.SelectionStart = at + insert.Length;
                _text.Focus();
            };
        }

        static TreeNode Node(ColumnInfo column, string path)
        {
            string full = path == null ? column.Name : path + "." + column.Name;
            TreeNode node = new(column.Name) { Tag = "[" + full + "]", ToolTipText = column.Description ?? column.Type?.Name };
            foreach (ColumnInfo child in column.Children) node.Nodes.Add(Node(child, full));
            return node;
        }
    }

    // The editor window: the editor control in a layout, with OK and Cancel.
    public class ExpressionEditorView : DevExpress.XtraEditors.XtraForm, IExpressionEditorView
    {
        readonly Control _ownerControl;
        public ExpressionEditorView(UserLookAndFeel lookAndFeel, ExpressionEditorControl expressionEditor) : this(lookAndFeel, expressionEditor, null) { }
        public ExpressionEditorView(UserLookAndFeel lookAndFeel, ExpressionEditorControl expressionEditor, Control ownerControl)
        {
            _ownerControl = ownerControl;
            EditorControl = expressionEditor;
            Text = "Expression Editor";
            Size = new Size(820, 560);
            StartPosition = FormStartPosition.CenterParent;
            LayoutControl layout = new() { Dock = DockStyle.Fill };
            layout.Root.AddItem(new LayoutControlItem { Control = expressionEditor, TextVisible = false, Name = "lciEditor" });
            FlowLayoutPanel buttons = new() { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            Button ok = new() { Text = "OK", DialogResult = DialogResult.OK }, cancel = new() { Text = "Cancel", DialogResult = DialogResult.Cancel };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.Add(layout);
            Controls.Add(buttons);
        }

        public DevExpress.Data.Controls.ExpressionEditor.ExpressionEditor.ExpressionEditorControlBase EditorControl { get; }

        public bool ShowEditor() => (_ownerControl?.FindForm() is Form owner ? ShowDialog(owner) : ShowDialog()) == DialogResult.OK;
    }
}
