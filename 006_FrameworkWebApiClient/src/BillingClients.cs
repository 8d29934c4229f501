using System.Net.Http.Json;
using System.Text.Json.Serialization;
using System.Text.Json;

namespace Framework.WebApi.Client;


/// <summary>A billing order as returned to subscribers.</summary>
public sealed record SubscriptionOrder(
    Guid OrderId, string Account, string Kind, Guid? PlanId, string? PlanName,
    decimal? PlanPrice, List<string> Modules,
    DateOnly PeriodStart, DateOnly PeriodEnd,
    decimal Net, decimal Vat, decimal Total,
    string Method, string Status, string? SessionId, string Reference,
    decimal? Paid, string? ConfirmedBy, string? InvoiceNo,
    DateTimeOffset DateCreated, DateTimeOffset? DatePaid)
{
    /// <summary>True while the order still awaits payment.</summary>
    public bool IsOpen => Status == "open";
    /// <summary>True once the order is paid.</summary>
    public bool IsPaid => Status == "paid";
}

/// <summary>An offered plan, as shown to subscribers and administrators.</summary>
public sealed record OfferedPlan(
    Guid PlanId, string Name, decimal Price, int? MaxMembers, List<string> Modules);
