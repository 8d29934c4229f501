/*
 * Used is 0 and the default; the other members number upward in declaration order.
 */
namespace MelsaTor.Core.Services;

public enum OnlineVoucherResult
{
    Used,
    NotFound,
    NotIssued,
    AlreadyUsed,
    AmountNotPositive,
    AmountAboveLimit,
    Expired,
    BeforeIssue,
    NoInstallmentBand,
    NotAStore,
}
