/*
 * Lists where a message preference came from, Office (0) or Portal (1). Each member carries a
 * localized description key and an SVG image path through attributes.
 */
using Framework.Attributes;
using EnumsLocalization = MelsaTor.Core.Localization.Common.Enums;

namespace MelsaTor.Core.Common.Enums;

[LocalizedDescription("MessagePreferenceSource", typeof(EnumsLocalization))]
public enum MessagePreferenceSource
{
    [LocalizedDescription("MessagePreferenceSource_Office", typeof(EnumsLocalization))]
    [EnumProperties("SvgImages/Business Objects/BO_Employee.svg")]
    Office = 0,
    [LocalizedDescription("MessagePreferenceSource_Portal", typeof(EnumsLocalization))]
    [EnumProperties("SvgImages/Icon Builder/Electronics_Desktop.svg")]
    Portal = 1
}
