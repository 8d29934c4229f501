/*
 * Two severities; Error comes first, so it is the default zero value.
 */
namespace Framework.Win.Controls.Editor.ScriptEditor;

public enum ScriptErrorSeverity
{
    Error,
    Warning
}
