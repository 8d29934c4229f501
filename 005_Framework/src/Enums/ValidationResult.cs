/*
 * Validation outcomes with localized captions; every member except None also names a check or
 * warning icon through EnumProperties.
 */
using Framework.Attributes;

namespace Framework.Enums;

[LocalizedDescription("ValidationResult", typeof(Framework.Localization.Enums))]
public enum ValidationResult {
	[LocalizedDescription("ValidationResult_None", typeof(Framework.Localization.Enums))]
	None = 0,
	[LocalizedDescription("ValidationResult_Successful", typeof(Framework.Localization.Enums))]
	[EnumProperties("SvgImages/Icon Builder/Actions_Check.svg")]
	Successful = 1,
	[LocalizedDescription("ValidationResult_Warning", typeof(Framework.Localization.Enums))]
	[EnumProperties("SvgImages/Icon Builder/Security_Warning.svg")]
	Warning = 2,
	/// <summary>
	/// Critical is 4, not 3, so the order Successful 1 &lt; Warning 2 &lt; Critical 4 still holds
	/// for integer comparisons.
	/// </summary>
	[LocalizedDescription("ValidationResult_Critical", typeof(Framework.Localization.Enums))]
	[EnumProperties("SvgImages/Icon Builder/Security_WarningCircled1.svg")]
	Critical = 4
}
