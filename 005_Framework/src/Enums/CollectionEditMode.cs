/*
 * Lists three collection edit modes, None, Insert and Select, numbered 0 to 2.
 */
namespace Framework.Enums;

public enum CollectionEditMode
{
    None,
    Insert,
    Select
}
