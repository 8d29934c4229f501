/*
 * Voucher packet states Returned (0) and InstallmentsCreated (1), each with a localized label key
 * and an SVG image. They use the same images as VoucherStatus.Used and
 * VoucherStatus.InstallmentsCreated.
 */
using Framework.Attributes;
using EnumsLocalization = MelsaTor.Core.Localization.Common.Enums;

namespace MelsaTor.Core.Common.Enums;

[LocalizedDescription("VoucherPacketStatus", typeof(EnumsLocalization))]
public enum VoucherPacketStatus
{
    [LocalizedDescription("VoucherPacketStatus_Returned", typeof(EnumsLocalization))]
    [EnumProperties("SvgImages/Icon Builder/Shopping_Package.svg")]
    Returned = 0,
    [LocalizedDescription("VoucherPacketStatus_InstallmentsCreated", typeof(EnumsLocalization))]
    [EnumProperties("SvgImages/Outlook Inspired/Payment.svg")]
    InstallmentsCreated = 1
}
