namespace Framework.WebApi.Client;
/// <summary>
/// Represents the criteria for identifying a user login (FAC_User table).
/// </summary>
/// <param name="Email">The email of the user to retrieve.</param>
internal sealed record UserEmail(string Email);
