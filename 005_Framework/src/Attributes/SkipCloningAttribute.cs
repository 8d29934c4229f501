namespace Framework.Attributes;

/// <summary>
/// Marks a property that is left out when an object is cloned.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class SkipCloningAttribute : Attribute
{
}
