/*
 * Internal quick fix kinds: add a using, or a reference and a using.
 */
namespace Framework.Win.Controls.Editor.ScriptEditor;

internal enum ScriptQuickFixKind
{
    AddUsing,
    AddReferenceAndUsing
}
