using System.ComponentModel;
using System.Reflection;
using System.Resources;

namespace Framework.Attributes;

/// <summary>
/// Description read by key from the resource class resourceType (its ResourceManager). The key
/// itself is returned when the resource set has no such entry.
/// </summary>
[AttributeUsage(AttributeTargets.All)]
public class LocalizedDescriptionAttribute(string key, Type resourceType) : DescriptionAttribute(key)
{
    public string Key { get; } = key;
    public Type ResourceType { get; } = resourceType;

    public override string Description
    {
        get
        {
            var resourceManager = ResourceType?.GetProperty("ResourceManager", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)?.GetValue(null) as ResourceManager;
            return resourceManager?.GetString(Key) ?? Key;
        }
    }
}
