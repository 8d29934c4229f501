namespace Framework.WebApi.Client;

/// <summary>
/// Renames a user record in the database, updating the email address associated with the specified user.
/// </summary>
/// <param name="Email">The current email address of the user to be renamed. Cannot be null or empty.</param>
/// <param name="NewEmail">The new email address to assign to the user</param>
internal sealed record UserRename(string Email, string NewEmail);
