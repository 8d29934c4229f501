namespace Framework.WebApi.Client;

/// <summary>
/// Minimum length for every password the service accepts.
/// </summary>
public static class UserPasswords
{
    /// <summary>Minimum password length, in characters.</summary>
    public const int MinimumLength = 8;
}
