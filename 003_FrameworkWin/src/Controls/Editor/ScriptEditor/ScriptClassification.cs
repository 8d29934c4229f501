/*
 * Internal enum of five classifications: type, method, local, member, constant.
 */
namespace Framework.Win.Controls.Editor.ScriptEditor;

internal enum ScriptClassification
{
    Type,
    Method,
    Local,
    Member,
    Constant
}
