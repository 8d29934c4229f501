/*
 * Two script languages a caller can select: CSharp and MSSQL.
 */
namespace Framework.Win.Controls.Editor.ScriptEditor;

public enum ScriptLanguages
{
    CSharp,
    MSSQL
}
