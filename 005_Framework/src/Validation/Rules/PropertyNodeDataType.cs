/*
 * Kinds of node a validation rule can hold, from properties to methods.
 */
namespace Framework.Validation.Rules;

public enum PropertyNodeDataType
{
    None,
    Property,
    Enum,
    Text,
    ResourcedText,
    Value,
    Method
}
