namespace Framework.WebApi.Client;

/// <summary>
/// Allowed values of a top-up's status.
/// </summary>
public static class TopupStatus
{
    /// <summary>Top-up is open.</summary>
    public const string Open = "open";

    /// <summary>Top-up is paid.</summary>
    public const string Paid = "paid";

    /// <summary>Top-up has expired.</summary>
    public const string Expired = "expired";
}
