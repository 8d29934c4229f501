/*
 * Payment frequency with one member, Month, fixed at integer 2 and given a localized label key and
 * an SVG image path.
 */
using Framework.Attributes;
using EnumsLocalization = MelsaTor.Core.Localization.Common.Enums;

namespace MelsaTor.Core.Common.Enums;

[LocalizedDescription("PaymentFrequency", typeof(EnumsLocalization))]
public enum PaymentFrequency
{
    [LocalizedDescription("PaymentFrequency_Month", typeof(EnumsLocalization))]
    [EnumProperties("SvgImages/DateTime/IsThisMonth.svg")]
    Month = 2
}
