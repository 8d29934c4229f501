namespace Framework.Attributes;

/// <summary>
/// Per-entity icon and display (title) property. The icon is given as svgImage, imageName or
/// Icon, the display property as displayProperty, title, defaultProperties or TitlePropertyName.
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = true)]
public class ClassSettingsAttribute(bool isSystemClass = false, string svgImage = null, string displayProperty = null, string title = null, string imageName = null, string defaultProperties = null, string referenceMemberName = null) : Attribute
{
    public bool IsSystemClass { get; } = isSystemClass;
    public string Icon { get; set; } = svgImage ?? imageName;
    public string TitlePropertyName { get; set; } = displayProperty ?? title ?? defaultProperties;
    public string ReferenceMemberName { get; } = referenceMemberName;
    public string SvgImage => Icon;
    public string DisplayPropertyName => TitlePropertyName;
}
