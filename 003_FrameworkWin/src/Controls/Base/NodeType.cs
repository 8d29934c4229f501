/*
 * Three kinds of node: a single value, an array or an object.
 */
namespace Framework.Win.Controls.Base;

public enum NodeType
{
    Value,
    Array,
    Object
}
