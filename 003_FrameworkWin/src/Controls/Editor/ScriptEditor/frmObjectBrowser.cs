/*
 * Shows a non-modal tool window for browsing and searching the public types of the assemblies
 * referenced by a Roslyn compilation, and passes the chosen symbol's name to a callback. ShowFor
 * stores the compilation and rebuilds the top-level assembly nodes only when the reference set
 * changes. Deeper nodes are created lazily in BeforeExpand, which picks its branch from the node's
 * Tag. Typing restarts a 300 ms timer whose tick either restores the assembly tree or lists
 * matching types from a flattened list cached in static fields shared by all instances. When the
 * user closes the window it is hidden rather than disposed.
 */
using Framework.Attributes;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

namespace Framework.Win.Controls.Editor.ScriptEditor {

    /// <summary>
    /// Non-modal symbol browser ("Object browser") over the live Roslyn MetadataReferences of the
    /// owning script editor. Every assembly the editor compiles against is browsable as a namespace
    /// tree, and double-clicking a symbol inserts its text into the editor.
    /// </summary>
    [HelpPage("automations", "script-editor")]
    public class frmObjectBrowser :XtraForm {
        #region Inner Members

        /// <summary>
        /// Caps the search result list; matches beyond this count are dropped after ordering.
        /// </summary>
        const int MaxSearchResults = 300;

        /// <summary>
        /// Assemblies whose names start with any of these (case-insensitive) sort after the rest,
        /// so "MyLib" is listed before "System.Core".
        /// </summary>
        readonly static string[] _frameworkPrefixes = new string[] { "System", "Microsoft", "netstandard", "mscorlib", "WindowsBase" };
        /// <summary>
        /// Static cache shared across instances: the key is the reference display names joined with
        /// "|", and the lock guards reads and writes of both fields.
        /// </summary>
        static string _sharedTypesKey;
        static List<INamedTypeSymbol> _sharedTypes;
        readonly static Object _sharedTypesLock = new Object();
        Compilation _compilation;
        /// <summary>
        /// Per-instance handle to the flattened type list; null means it must be fetched, and it is
        /// reset when the references change.
        /// </summary>
        List<INamedTypeSymbol> _allTypes;

        IContainer components;
        TextEdit txtSearch;
        TreeList tlSymbols;
        TreeListColumn colName;
        LabelControl lblInfo;
        Timer searchTimer;

        #endregion

        #region Public Properties
        /// <summary>
        /// Receives the text to insert into the editor on double-click / Enter.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Action<String> InsertText { get; set; }
        #endregion

        #region ctor

        public frmObjectBrowser() {
            InitializeComponent();
            Text = ScriptEditorMessages.ScriptEditor_ObjectBrowser;
            txtSearch.Properties.NullValuePrompt = ScriptEditorMessages.ObjectBrowser_Search;
            lblInfo.Text = ScriptEditorMessages.ObjectBrowser_Hint;
            // Works form-wide because KeyPreview is set in InitializeComponent; Escape hides the
            // window instead of closing it.
            KeyDown += (s, e) => {
                if(e.KeyCode == Keys.Escape) {
                    Hide();
                    e.Handled = true;
                }
                else if(e.KeyCode == Keys.Enter && tlSymbols.Focused) {
                    InsertFocused();
                    e.Handled = true;
                }
            };
            // Only a user close is cancelled, so the instance and its tree survive for the next
            // ShowFor; other close reasons proceed.
            FormClosing += (s, e) => {
                if(e.CloseReason == CloseReason.UserClosing) {
                    e.Cancel = true;
                    Hide();
                }
            };
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Docks the window next to the owning editor and fills the tree from the editor's
        /// Roslyn compilation.
        /// </summary>
        public void ShowFor(IWin32Window owner, Control editor, Compilation compilation) {
            if(!ReferenceEquals(_compilation, compilation)) {
                //the compilation object can be rebuilt on every keystroke - only refill, and
                //drop the flattened search index, when the assembly set really changed
                var changed = _compilation == null
                    || !_compilation.References.Select(r => r.Display).SequenceEqual(compilation.References.Select(r => r.Display));
                // Stored even when the tree is kept, so GetAssemblies and the search cache key
                // read the newest compilation.
                _compilation = compilation;
                if(changed) {
                    _allTypes = null;
                    Populate();
                }
            }
            if(!Visible) {
                // Aligns the window's right edge with the editor's right edge; with an editor 400
                // wide and the form 500, Math.Max clamps x to 0 instead of -100.
                var screen = editor.PointToScreen(new Point(Math.Max(0, editor.Width - Width), 0));
                Location = screen;
                Show(owner);
            }
            Activate();
            txtSearch.Focus();
        }

        #endregion

        #region Namespace tree

        IEnumerable<IAssemblySymbol> GetAssemblies() {
            var compilation = _compilation;
            if(compilation == null)
                return Enumerable.Empty<IAssemblySymbol>();
            // Non-assembly results are filtered out, same-named references collapse to the first
            // one, and framework assemblies sort last.
            return compilation.References.Select(r => compilation.GetAssemblyOrModuleSymbol(r) as IAssemblySymbol)
                .Where(a => a != null)
                .Select(a => a)
                .GroupBy(a => a.Identity.Name, StringComparer.OrdinalIgnoreCase)
                .Select(g => g.First())
                .OrderBy(a => _frameworkPrefixes.Any(p => a.Identity.Name.StartsWith(p, StringComparison.OrdinalIgnoreCase)) ? 1 : 0)
                .ThenBy(a => a.Identity.Name, StringComparer.OrdinalIgnoreCase);
        }

        void Populate() {
            // The batch update is closed in finally, so the tree leaves load mode even if
            // enumeration throws.
            tlSymbols.BeginUnboundLoad();
            try {
                tlSymbols.ClearNodes();
                foreach(var asm in GetAssemblies())
                    AddNode(null, asm.Identity.Name, asm, true);
            }
            finally {
                tlSymbols.EndUnboundLoad();
            }
        }

        TreeListNode AddNode(TreeListNode parent, String text, Object tag, Boolean hasChildren) {
            var node = tlSymbols.AppendNode(new Object[] { text }, parent);
            node.Tag = tag;
            // Setting HasChildren before any children exist shows the expand button, which lets
            // BeforeExpand fill the node on demand.
            node.HasChildren = hasChildren;
            return node;
        }

        void tlSymbols_BeforeExpand(Object sender, BeforeExpandEventArgs e) {
            // A node that already has children keeps them; each node is filled only once.
            if(e.Node.Nodes.Count > 0)
                return;
            tlSymbols.BeginUnboundLoad();
            try {
                switch(e.Node.Tag) {
                    case IAssemblySymbol asm:
                        // Namespaces are flat under the assembly by full dotted name, so System
                        // and System.IO are siblings; types in the global namespace get no node.
                        foreach(var ns in GetNamespacesWithTypes(asm.GlobalNamespace).OrderBy(n => n.ToDisplayString(), StringComparer.Ordinal))
                            AddNode(e.Node, ns.ToDisplayString(), new ScriptNamespaceNode(ns), true);
                        break;
                    case ScriptNamespaceNode ns:
                        foreach(var type in ns.Namespace.GetTypeMembers().Where(IsVisible).OrderBy(t => t.Name, StringComparer.Ordinal))
                            AddTypeNode(e.Node, type);
                        break;
                    case INamedTypeSymbol type:
                        foreach(var nested in type.GetTypeMembers().Where(IsVisible).OrderBy(t => t.Name, StringComparer.Ordinal))
                            AddTypeNode(e.Node, nested);
                        // Nested types were added above, so they are excluded here;
                        // CanBeReferencedByName drops constructors, operators and accessors, and
                        // members are leaves.
                        foreach(var member in type.GetMembers()
                            .Where(m => m is not INamedTypeSymbol && IsVisible(m) && m.CanBeReferencedByName)
                            .OrderBy(m => m.Name, StringComparer.Ordinal))
                            AddNode(e.Node, member.ToDisplayString(SymbolDisplayFormat.MinimallyQualifiedFormat), member, false);
                        break;
                }
            }
            finally {
                tlSymbols.EndUnboundLoad();
            }
            // A node that produced no children, such as a type without public members, is not
            // expanded.
            e.CanExpand = e.Node.Nodes.Count > 0;
        }

        void AddTypeNode(TreeListNode parent, INamedTypeSymbol type) {
            // Produces labels such as "List<T>  (Class)".
            AddNode(parent, $"{type.ToDisplayString(SymbolDisplayFormat.MinimallyQualifiedFormat)}  ({type.TypeKind})", type, true);
        }

        static Boolean IsVisible(ISymbol symbol) {
            // Excludes non-public and compiler-generated symbols.
            return symbol.DeclaredAccessibility == Accessibility.Public && !symbol.IsImplicitlyDeclared;
        }

        static IEnumerable<INamespaceSymbol> GetNamespacesWithTypes(INamespaceSymbol @namespace) {
            // Depth-first: a namespace is yielded only if it directly holds a visible type, but
            // recursion continues regardless, so an empty A containing a populated A.B yields only
            // A.B.
            foreach(var child in @namespace.GetNamespaceMembers()) {
                if(child.GetTypeMembers().Any(IsVisible))
                    yield return child;
                foreach(var nested in GetNamespacesWithTypes(child))
                    yield return nested;
            }
        }
        #endregion

        #region Search

        void txtSearch_EditValueChanged(Object sender, EventArgs e) {
            searchTimer.Stop();
            // Restarting the timer debounces typing; the tick fires 300 ms after the last edit.
            searchTimer.Start();
        }

        void searchTimer_Tick(Object sender, EventArgs e) {
            searchTimer.Stop();
            var text = (txtSearch.Text ?? String.Empty).Trim();
            if(text.Length == 0) {
                // An empty search rebuilds the assembly tree, so any earlier expansion is lost.
                Populate();
                return;
            }
            if(_allTypes == null)
                _allTypes = GetAllTypes();
            // Case-insensitive substring match, ordered prefix matches first, then shorter names,
            // then ordinal; for "List": List, ListBox, then ArrayList.
            var matches = _allTypes
                .Where(t => t.Name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
                .OrderBy(t => t.Name.StartsWith(text, StringComparison.OrdinalIgnoreCase) ? 0 : 1)
                .ThenBy(t => t.Name.Length)
                .ThenBy(t => t.Name, StringComparer.Ordinal)
                .Take(MaxSearchResults);
            tlSymbols.BeginUnboundLoad();
            try {
                tlSymbols.ClearNodes();
                foreach(var type in matches) {
                    // Tagged with the type, so expanding a result uses the same INamedTypeSymbol
                    // branch of BeforeExpand.
                    var node = tlSymbols.AppendNode(new Object[] { type.ToDisplayString() + "  [" + type.ContainingAssembly?.Identity.Name + "]" }, null);
                    node.Tag = type;
                    node.HasChildren = true;
                }
            }
            finally {
                tlSymbols.EndUnboundLoad();
            }
        }

        List<INamedTypeSymbol> GetAllTypes() {
            // Without a compilation the key is an empty string.
            var key = _compilation == null ? String.Empty : String.Join("|", _compilation.References.Select(r => r.Display));
            lock(_sharedTypesLock) {
                if(_sharedTypes != null && _sharedTypesKey == key)
                    return _sharedTypes;
            }
            // The list is built outside the lock, so concurrent misses each build one and the last
            // stored wins; only namespace-level types are collected, so nested types are not
            // searchable.
            var types = GetAssemblies()
                .SelectMany(a => GetNamespacesWithTypes(a.GlobalNamespace))
                .SelectMany(n => n.GetTypeMembers().Where(IsVisible))
                .ToList();
            lock(_sharedTypesLock) {
                _sharedTypesKey = key;
                _sharedTypes = types;
            }
            return types;
        }
        #endregion

        #region Insert

        void tlSymbols_FocusedNodeChanged(Object sender, FocusedNodeChangedEventArgs e) {
            // Namespace nodes carry a ScriptNamespaceNode wrapper rather than an ISymbol, so it is
            // unwrapped here.
            var symbol = e.Node?.Tag as ISymbol ?? (e.Node?.Tag as ScriptNamespaceNode)?.Namespace;
            lblInfo.Text = symbol == null ? ScriptEditorMessages.ObjectBrowser_Hint : symbol.ToDisplayString(SymbolDisplayFormat.CSharpErrorMessageFormat);
        }

        void tlSymbols_DoubleClick(Object sender, EventArgs e) {
            InsertFocused();
        }

        void InsertFocused() {
            var node = tlSymbols.FocusedNode;
            if(node == null)
                return;
            // For List<T> this inserts "System.Collections.Generic.List<>"; for its Add method,
            // "System.Collections.Generic.List.Add"; a tag with no containing type yields null and
            // nothing is inserted.
            String text = node.Tag switch {
                ScriptNamespaceNode ns => ns.Namespace.ToDisplayString(),
                INamedTypeSymbol type => GetTypeName(type, true),
                ISymbol symbol when symbol.ContainingType != null => GetTypeName(symbol.ContainingType, false) + "." + symbol.Name,
                _ => null
            };
            if(!String.IsNullOrEmpty(text))
                InsertText?.Invoke(text);
        }

        static String GetTypeName(INamedTypeSymbol type, Boolean withGenericBrackets) {
            // Containing types are prefixed recursively without brackets, so Inner nested in Outer
            // in namespace N becomes "N.Outer.Inner".
            var name = type.ContainingType != null
                ? GetTypeName(type.ContainingType, false) + "." + type.Name
                : type.ContainingNamespace == null || type.ContainingNamespace.IsGlobalNamespace
                    ? type.Name
                    : type.ContainingNamespace.ToDisplayString() + "." + type.Name;
            return withGenericBrackets && type.Arity > 0 ? name + "<>" : name;
        }

        #endregion

        #region Designer

        protected override void Dispose(Boolean disposing) {
            // The container owns the search timer, so disposing it stops and releases the timer.
            if(disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The tree is added to Controls before the label and search box; docking processes
        /// later-added controls first, so the tree fills the space they leave.
        /// </summary>
        void InitializeComponent() {
            components = new Container();
            txtSearch = new TextEdit();
            tlSymbols = new TreeList();
            colName = new TreeListColumn();
            lblInfo = new LabelControl();
            searchTimer = new Timer(components);
            ((ISupportInitialize)txtSearch.Properties).BeginInit();
            ((ISupportInitialize)tlSymbols).BeginInit();
            SuspendLayout();
            //
            // txtSearch
            //
            txtSearch.Dock = DockStyle.Top;
            txtSearch.Location = new Point(0, 0);
            txtSearch.Name = "txtSearch";
            txtSearch.Size = new Size(500, 20);
            txtSearch.TabIndex = 0;
            txtSearch.EditValueChanged += txtSearch_EditValueChanged;
            //
            // tlSymbols
            //
            tlSymbols.Columns.AddRange(new TreeListColumn[] { colName });
            tlSymbols.Dock = DockStyle.Fill;
            tlSymbols.Location = new Point(0, 20);
            tlSymbols.Name = "tlSymbols";
            tlSymbols.OptionsBehavior.Editable = false;
            tlSymbols.OptionsView.ShowColumns = false;
            tlSymbols.OptionsView.ShowHorzLines = false;
            tlSymbols.OptionsView.ShowIndicator = false;
            tlSymbols.OptionsView.ShowVertLines = false;
            tlSymbols.Size = new Size(500, 480);
            tlSymbols.TabIndex = 1;
            tlSymbols.BeforeExpand += tlSymbols_BeforeExpand;
            tlSymbols.FocusedNodeChanged += tlSymbols_FocusedNodeChanged;
            tlSymbols.DoubleClick += tlSymbols_DoubleClick;
            //
            // colName
            //
            colName.Caption = "Name";
            colName.FieldName = "Name";
            colName.Name = "colName";
            colName.Visible = true;
            colName.VisibleIndex = 0;
            //
            // lblInfo
            //
            lblInfo.AutoSizeMode = LabelAutoSizeMode.Vertical;
            lblInfo.Dock = DockStyle.Bottom;
            lblInfo.Location = new Point(0, 500);
            lblInfo.Name = "lblInfo";
            lblInfo.Padding = new Padding(4);
            lblInfo.Size = new Size(500, 21);
            lblInfo.TabIndex = 2;
            //
            // searchTimer
            //
            searchTimer.Interval = 300;
            searchTimer.Tick += searchTimer_Tick;
            //
            // frmObjectBrowser
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(500, 521);
            Controls.Add(tlSymbols);
            Controls.Add(lblInfo);
            Controls.Add(txtSearch);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            KeyPreview = true;
            Name = "frmObjectBrowser";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = "Object browser";
            ((ISupportInitialize)txtSearch.Properties).EndInit();
            ((ISupportInitialize)tlSymbols).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
