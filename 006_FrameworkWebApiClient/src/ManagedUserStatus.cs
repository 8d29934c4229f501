namespace Framework.WebApi.Client;

/// <summary>
/// Allowed values of a managed user's status.
/// </summary>
public static class ManagedUserStatus
{
    /// <summary>User is active.</summary>
    public const string Active = "active";

    /// <summary>User has been invited.</summary>
    public const string Invited = "invited";

    /// <summary>User has not signed in.</summary>
    public const string NotSignedIn = "not-signed-in";
}
