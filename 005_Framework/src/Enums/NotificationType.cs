/*
 * Notification kinds numbered 0 to 7, each tagged with a localized caption key in
 * Framework.Localization.Enums and an icon path through EnumProperties. Warning and Error use
 * different warning icons, and Success shares its check icon path with the Valid members of
 * DomainStatus and EmailStatus.
 */
using Framework.Attributes;

namespace Framework.Enums;

[LocalizedDescription("NotificationType", typeof(Framework.Localization.Enums))]
public enum NotificationType {
	/// <summary>
	/// None is 0 and, like every other member, carries an EnumProperties attribute, so code that
	/// reads that attribute finds it on every value.
	/// </summary>
	[LocalizedDescription("NotificationType_None", typeof(Framework.Localization.Enums))]
	[EnumProperties("")]
	None = 0,
	[LocalizedDescription("NotificationType_Success", typeof(Framework.Localization.Enums))]
	[EnumProperties("SvgImages/Icon Builder/Actions_CheckCircled.svg")]
	Success = 1,
	[LocalizedDescription("NotificationType_Information", typeof(Framework.Localization.Enums))]
	[EnumProperties("SvgImages/Icon Builder/Actions_Info.svg")]
	Information = 2,
	[LocalizedDescription("NotificationType_Reminder", typeof(Framework.Localization.Enums))]
	[EnumProperties("SvgImages/Icon Builder/Actions_Bell.svg")]
	Reminder = 3,
	[LocalizedDescription("NotificationType_Warning", typeof(Framework.Localization.Enums))]
	[EnumProperties("SvgImages/Icon Builder/Security_Warning.svg")]
	Warning = 4,
	[LocalizedDescription("NotificationType_Error", typeof(Framework.Localization.Enums))]
	[EnumProperties("SvgImages/Icon Builder/Security_WarningCircled1.svg")]
	Error = 5,
	[LocalizedDescription("NotificationType_Question", typeof(Framework.Localization.Enums))]
	[EnumProperties("SvgImages/Icon Builder/Actions_Question.svg")]
	Question = 6,
	[LocalizedDescription("NotificationType_Debug", typeof(Framework.Localization.Enums))]
	[EnumProperties("SvgImages/Icon Builder/Security_Bug.svg")]
	Debug = 7
}
