namespace Framework.WebApi.Client;

/// <summary>
/// Allowed values of an order's kind.
/// </summary>
public static class OrderKind
{
    /// <summary>Renewal order.</summary>
    public const string Renewal = "renewal";

    /// <summary>Change order.</summary>
    public const string Change = "change";
}
