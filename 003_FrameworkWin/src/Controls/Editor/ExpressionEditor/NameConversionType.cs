/*
 * Two directions of conversion: name to field name and back.
 */
namespace Framework.Win.Controls.Editor.ExpressionEditor;

public enum NameConversionType
{
    NameToFieldName,
    FieldNameToName
}
