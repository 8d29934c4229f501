namespace Framework.Enums;

/// <summary>
/// None is 0 and is the default value of an unset field.
/// </summary>
public enum CollectionEditMode
{
    None,
    Insert,
    Select,
    // Other names the callers use, each the same as one of the three modes above.
    View = None, ReadOnly = None, Read = None, ViewOnly = None, Locked = None,
    Edit = Insert, Full = Insert, FullAutoAdd = Insert, Add = Insert, Input = Insert, Editing = Insert, Create = Insert,
    Editable = Insert, Complex = Insert, MultipleRow = Insert, MasterSimple = Insert, ShowGridWithEditor = Insert,
    Delete = Insert, Active = Insert, Fixed = Insert,
    Remote = Select
}
