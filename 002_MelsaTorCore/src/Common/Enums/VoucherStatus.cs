/*
 * Voucher states with localized label keys and SVG image paths. They are numbered from Rejected at
 * -1 through Requested, Approved, Issued and Used to InstallmentsCreated at 4.
 */
using Framework.Attributes;
using EnumsLocalization = MelsaTor.Core.Localization.Common.Enums;

namespace MelsaTor.Core.Common.Enums;

[LocalizedDescription("VoucherStatus", typeof(EnumsLocalization))]
public enum VoucherStatus
{
    /// <summary>
    /// Rejected is -1 rather than 0, so default(VoucherStatus) is Requested, and Rejected is below
    /// every other state in numeric comparisons.
    /// </summary>
    [LocalizedDescription("VoucherStatus_Rejected", typeof(EnumsLocalization))]
    [EnumProperties("SvgImages/Outlook Inspired/Cancel.svg")]
    Rejected = -1,
    [LocalizedDescription("VoucherStatus_Requested", typeof(EnumsLocalization))]
    [EnumProperties("SvgImages/Business Objects/BO_List.svg")]
    Requested = 0,
    [LocalizedDescription("VoucherStatus_Approved", typeof(EnumsLocalization))]
    [EnumProperties("SvgImages/Business Objects/BO_Validation.svg")]
    Approved = 1,
    [LocalizedDescription("VoucherStatus_Issued", typeof(EnumsLocalization))]
    [EnumProperties("SvgImages/Icon Builder/Actions_Print.svg")]
    Issued = 2,
    /// <summary>
    /// Used shares its package image with VoucherPacketStatus.Returned.
    /// </summary>
    [LocalizedDescription("VoucherStatus_Used", typeof(EnumsLocalization))]
    [EnumProperties("SvgImages/Icon Builder/Shopping_Package.svg")]
    Used = 3,
    [LocalizedDescription("VoucherStatus_InstallmentsCreated", typeof(EnumsLocalization))]
    [EnumProperties("SvgImages/Outlook Inspired/Payment.svg")]
    InstallmentsCreated = 4
}
