namespace Framework.Attributes;

/// <summary>
/// The licence module an entity belongs to.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class LicensedModuleAttribute(string module) : Attribute
{
    public string Module { get; } = module;
}
