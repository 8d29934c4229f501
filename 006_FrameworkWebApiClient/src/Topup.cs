namespace Framework.WebApi.Client;

// ---------------------------------------------------------------------------
// Topup DTO
// ---------------------------------------------------------------------------
public sealed record Topup(
    Guid     TopupId,
    string   Status,           // "paid" | "expired" | other
    decimal  Amount,
    decimal? Paid,
    string   Url,
    decimal  Balance)
{
    /// <summary>True when the status is "paid".</summary>
    public bool IsPaid    => Status is "paid";

    /// <summary>True when the status is "expired".</summary>
    public bool IsExpired => Status is "expired";
}
