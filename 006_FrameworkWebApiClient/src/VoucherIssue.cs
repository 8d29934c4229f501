/*
 * Defines the data shapes for voucher calls. The request records carry only a voucher id and are
 * internal, while the response records for issuing, cancelling and checking a voucher code are
 * public. Unlike the issue result, the code status leaves the mobile and expiry nullable.
 */
namespace Framework.WebApi.Client;

// ---------------------------------------------------------------------------
// Voucher DTOs
// ---------------------------------------------------------------------------

// ---------------------------------------------------------------------------
// 1. Issue
// ---------------------------------------------------------------------------

internal sealed record VoucherIssueRequest(
    int VoucherId
);

/// <summary>
/// Result of an issue; the record holds Charged and Balance side by side and derives neither from
/// the other.
/// </summary>
public sealed record VoucherIssued(
    string         Mobile,
    DateTimeOffset ExpiresAt,
    decimal        Charged,
    decimal        Balance
);

// ---------------------------------------------------------------------------
// 2. Cancel
// ---------------------------------------------------------------------------

internal sealed record VoucherCancelRequest(
    int VoucherId
);

/// <summary>
/// Cancelled and Used are separate flags, and this record enforces no relation between them.
/// </summary>
public sealed record VoucherCancelled(
    bool Cancelled,
    bool Used
);

// ---------------------------------------------------------------------------
// 3. Voucher code status
// ---------------------------------------------------------------------------

public sealed record VoucherCodeStatus(
    bool            Sent,
    bool            Used,
    string?         Mobile,
    DateTimeOffset? ExpiresAt
);
