namespace Framework.WebApi.Client;

/// <summary>
/// Allowed values of a club's link state.
/// </summary>
public static class ClubLinkState
{
    /// <summary>Club link is confirmed.</summary>
    public const string Confirmed = "confirmed";

    /// <summary>Club link is pending.</summary>
    public const string Pending = "pending";

    /// <summary>Club is not linked.</summary>
    public const string None = "none";
}
