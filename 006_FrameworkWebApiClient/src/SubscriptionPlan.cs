namespace Framework.WebApi.Client;

/// <summary>
/// Een abonnementsvorm van de club.
/// </summary>
public sealed record SubscriptionPlan(
    Guid PlanId,
    string Name,
    decimal Price,
    int? MaxMembers,
    List<string> Modules,
    bool IsPublic,
    List<string> Accounts,
    bool IsActive,
    int SortOrder,
    string? ModifiedBy,
    DateTimeOffset? DateModified);
