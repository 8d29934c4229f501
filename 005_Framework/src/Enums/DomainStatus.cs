/*
 * Domain check states with localized captions; Valid and Invalid also carry an SVG icon path
 * through EnumProperties, while None has no icon attribute.
 */
using Framework.Attributes;

namespace Framework.Enums;

[LocalizedDescription("DomainStatus", typeof(Framework.Localization.Enums))]
public enum DomainStatus {
	[LocalizedDescription("DomainStatus_None", typeof(Framework.Localization.Enums))]
	None = 0,
	[LocalizedDescription("DomainStatus_Valid", typeof(Framework.Localization.Enums))]
	[EnumProperties("SvgImages/Icon Builder/Actions_CheckCircled.svg")]
	Valid = 1,
	[LocalizedDescription("DomainStatus_Invalid", typeof(Framework.Localization.Enums))]
	[EnumProperties("SvgImages/Icon Builder/Security_Warning.svg")]
	Invalid = 2
}
