namespace Framework.WebApi.Client;

/// <summary>
/// Allowed values of an added user's status.
/// </summary>
public static class UserAddedStatus
{
    /// <summary>Already linked to the club.</summary>
    public const string Linked = "linked";

    /// <summary>Invited but not yet linked.</summary>
    public const string Invited = "invited";

    /// <summary>Neither linked nor invited.</summary>
    public const string NotInvited = "not-invited";
}
