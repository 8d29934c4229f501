/*
 * Email address check states, each with a localized caption key. Every state except None also
 * names an SVG icon through EnumProperties; InvalidSyntax and Untrusted share the same warning
 * icon path, and NotFound uses a circled warning icon.
 */
using Framework.Attributes;

namespace Framework.Enums;

[LocalizedDescription("EmailStatus", typeof(Framework.Localization.Enums))]
public enum EmailStatus {
	[LocalizedDescription("EmailStatus_None", typeof(Framework.Localization.Enums))]
	None = 0,
	[LocalizedDescription("EmailStatus_Valid", typeof(Framework.Localization.Enums))]
	[EnumProperties("SvgImages/Icon Builder/Actions_CheckCircled.svg")]
	Valid = 1,
	[LocalizedDescription("EmailStatus_InvalidSyntax", typeof(Framework.Localization.Enums))]
	[EnumProperties("SvgImages/Icon Builder/Security_Warning.svg")]
	InvalidSyntax = 2,
	[LocalizedDescription("EmailStatus_NotFound", typeof(Framework.Localization.Enums))]
	[EnumProperties("SvgImages/Icon Builder/Security_WarningCircled1.svg")]
	NotFound = 3,
	[LocalizedDescription("EmailStatus_Untrusted", typeof(Framework.Localization.Enums))]
	[EnumProperties("SvgImages/Icon Builder/Security_Warning.svg")]
	Untrusted = 4
}
