namespace Framework.WebApi.Client;

/// <summary>
/// Allowed values of an order's payment method.
/// </summary>
public static class PaymentMethod
{
    /// <summary>Card.</summary>
    public const string Card = "card";

    /// <summary>Transfer.</summary>
    public const string Transfer = "transfer";
}
