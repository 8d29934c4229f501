/*
 * Two genders, Male 0 and Female 1, each with a localized caption and an SVG icon path.
 */
using Framework.Attributes;

namespace Framework.Enums;

[LocalizedDescription("Gender", typeof(Framework.Localization.Enums))]
public enum Gender {
	[LocalizedDescription("Gender_Male", typeof(Framework.Localization.Enums))]
	[EnumProperties("SvgImages/Outlook Inspired/Mr.svg")]
	Male = 0,
	[LocalizedDescription("Gender_Female", typeof(Framework.Localization.Enums))]
	[EnumProperties("SvgImages/Outlook Inspired/Mrs.svg")]
	Female = 1
}
