namespace Framework.Attributes;

/// <summary>
/// The user-guide page (and section of it) that belongs to a form or entity.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class HelpPageAttribute(string page, string section = null) : Attribute
{
    public string Page { get; } = page;
    public string Section { get; } = section;
}
