/*
 * Internal call tip kinds; None comes first, so it is the default zero value.
 */
namespace Framework.Win.Controls.Editor.ScriptEditor;

internal enum ScriptCallTipKind
{
    None,
    Signature,
    Hover,
    Description,
    Info
}
