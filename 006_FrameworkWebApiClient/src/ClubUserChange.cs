namespace Framework.WebApi.Client;

/// <summary>
/// Modifies the account status and/or role assignment for an existing FAC_User record for a club.
/// </summary>
internal sealed record ClubUserChange(string Email, bool? Enabled, int? RoleId)
{
    /// <summary>
    /// The email address that identifies the user whose account details are to be updated.
    /// </summary>
    public string Email { get; init; } = Email;
    
    /// <summary>
    /// The new operational status to be applied to the user's account.
    /// </summary>
    /// <value>
    /// <para>
    /// <c>true</c>: Activates the account, granting full access to authorized functionalities.
    /// </para>
    /// <para>
    /// <c>false</c>: Deactivates the account, immediately restricting all system access for this user.
    /// </para>
    /// </value>
    public bool? Enabled { get; init; } = Enabled;
    
    /// <summary>
    /// The identifier of the role to which the user's account is to be assigned.
    /// </summary>
    public int? RoleId { get; init; } = RoleId;
}
