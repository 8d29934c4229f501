namespace Framework.Attributes;

/// <summary>
/// Marks a reference property that has ...RowId / ...Name companion properties: the display
/// property of the referenced object, and the attribute text meant for the companions.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class LookupAttribute : Attribute
{
    public string DisplayProperty { get; set; }
    public string RowIdAttributes { get; set; }
    public string NameAttributes { get; set; }
}
