namespace Framework.Win;

/// <summary>
/// Names of user-guide pages that are not named after a record type.
/// </summary>
public static class HelpPages
{
    public const string records = "records";
}
