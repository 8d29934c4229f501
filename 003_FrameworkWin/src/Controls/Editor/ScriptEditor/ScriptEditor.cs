/*
 * Hosts a Scintilla code editor filling the control and re-raises each of its text changes as
 * ScriptTextChanged. Ctrl+F and Ctrl+H open one shared find-and-replace window, passing a flag
 * that is true only for Ctrl+H. The remaining properties only hold settings; nothing in this
 * control reads them.
 */
using System.Data.Common;
using DevExpress.XtraEditors;
using ScintillaNET;

namespace Framework.Win.Controls.Editor.ScriptEditor;

/// <summary>
/// The script editor of automations: the script text in a code editor, with what the test run,
/// completion and object browser need (variables, global data, references, parameters, templates,
/// the SQL connection). Ctrl+F opens find and replace.
/// </summary>
public class ScriptEditor : XtraUserControl
{
    readonly Scintilla _editor = new() { Dock = DockStyle.Fill };
    frmFindReplace _findReplace;

    public ScriptEditor()
    {
        Controls.Add(_editor);
        _editor.TextChanged += (s, e) => ScriptTextChanged?.Invoke(this, EventArgs.Empty);
        _editor.KeyDown += (s, e) =>
        {
            if (e.Control && (e.KeyCode == Keys.F || e.KeyCode == Keys.H))
            {
                // The window is created on the first shortcut and kept, so later shortcuts reuse
                // the same instance.
                _findReplace ??= new frmFindReplace();
                _findReplace.ShowFor(_editor, FindForm(), e.KeyCode == Keys.H);
                // Marking the key handled keeps the shortcut from reaching the editor's own key
                // handling.
                e.Handled = true;
            }
        };
    }

    public string ScriptText
    {
        get => _editor.Text;
        // Null is stored as an empty string, so null is never written into the editor.
        set => _editor.Text = value ?? string.Empty;
    }

    public event EventHandler ScriptTextChanged;

    public ScriptLanguages ScriptLanguage { get; set; }
    public string ExternalLibrariesPath { get; set; }
    public List<string> CurrentGlobalData { get; set; } = [];
    public Dictionary<string, string> Variables { get; set; } = [];
    public bool UseSqlTemplateSyntax { get; set; }
    public Func<IEnumerable<string>> ReferencesProvider { get; set; }
    public Func<string, string> ScriptPreprocessor { get; set; }
    public List<ScriptParameterDefinition> ScriptParameters { get; set; } = [];
    public Func<object[]> TestParametersProvider { get; set; }
    public List<ScriptTemplateShortcut> TemplateShortcuts { get; set; } = [];
    public Func<DbConnection> SqlConnectionFactory { get; set; }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // The find window is never added to Controls, so it has to be disposed here.
            _findReplace?.Dispose();
        }

        base.Dispose(disposing);
    }
}
