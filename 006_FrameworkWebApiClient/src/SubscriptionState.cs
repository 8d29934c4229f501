namespace Framework.WebApi.Client;

/// <summary>
/// Allowed values of a club's subscription state.
/// </summary>
public static class SubscriptionState
{
    /// <summary>No subscription.</summary>
    public const string None = "none";

    /// <summary>Within the subscription period.</summary>
    public const string Active = "active";

    /// <summary>Payment is due.</summary>
    public const string Due = "due";

    /// <summary>Inside the grace window.</summary>
    public const string Grace = "grace";

    /// <summary>Subscription has expired.</summary>
    public const string Expired = "expired";
}
