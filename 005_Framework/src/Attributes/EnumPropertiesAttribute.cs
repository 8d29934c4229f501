namespace Framework.Attributes;

/// <summary>
/// The icon (an "SvgImages/..." path) of an enum value.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class EnumPropertiesAttribute(string svgImage) : Attribute
{
    public string SvgImage { get; } = svgImage;
}
