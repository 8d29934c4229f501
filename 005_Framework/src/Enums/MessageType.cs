/*
 * Message channels, Email 0 and SMS 1, each with a localized caption key and an SVG icon path
 * through EnumProperties.
 */
using Framework.Attributes;

namespace Framework.Enums;

[LocalizedDescription("MessageType", typeof(Framework.Localization.Enums))]
public enum MessageType {
	[LocalizedDescription("MessageType_Email", typeof(Framework.Localization.Enums))]
	[EnumProperties("SvgImages/Outlook Inspired/Glyph_Mail.svg")]
	Email = 0,
	[LocalizedDescription("MessageType_SMS", typeof(Framework.Localization.Enums))]
	[EnumProperties("SvgImages/Icon Builder/Electronics_PhoneAndroid.svg")]
	SMS = 1
}
