/*
 * Approval kinds President (0) and SecretaryGeneral (1), under a localized type description key.
 */
using Framework.Attributes;
using EnumsLocalization = MelsaTor.Core.Localization.Common.Enums;

namespace MelsaTor.Core.Common.Enums;

[LocalizedDescription("VoucherApprovalType", typeof(EnumsLocalization))]
public enum VoucherApprovalType
{
    President = 0,
    SecretaryGeneral = 1
}
