namespace Framework.WebApi.Client;

/// <summary>
/// Het abonnement van een club, zoals GET subscription het teruggeeft.
/// </summary>
public sealed record ClubSubscription(
    string Account,
    string State,
    DateOnly Today,
    DateOnly? PaidFrom,
    DateOnly? PaidUntil,
    DateOnly? GraceUntil,
    DateOnly? RenewableFrom,
    List<string> Modules,
    List<string> PendingModules,
    DateOnly? PendingFrom,
    int? Members,
    Guid? PlanId,
    string? PlanName,
    decimal? PlanPrice,
    string? PendingPlanName,
    List<OfferedPlan> Plans,
    decimal VatRate,
    bool TakesCards,
    BankAccount? Transfer,
    List<SubscriptionOrder> OpenOrders)
{
    /// <summary>
    /// «expired»: de toegang moet afgesneden worden.
    /// </summary>
    public bool IsLocked => this.State == "expired";

    /// <summary>«due»/«grace»: er moet betaald worden.</summary>
    public bool NeedsReminder => this.State is "due" or "grace";

    /// <summary>
    /// De vormen met een hogere prijs — de enige waarnaar een lopend abonnement
    /// omgeschreven wordt; alleen bij een actief abonnement, zonder hangende wijziging.
    /// </summary>
    public List<OfferedPlan> DearerPlans
    {
        // Returns a new list on every read, so edits to the result never reach Plans; an empty
        // list means no upgrade is offered right now.
        get
        {
            // No upgrade while the plan is unknown, a change is already pending, or the state is
            // anything but active or due, so grace and expired clubs get none.
            if (!this.PlanPrice.HasValue
                || !this.PlanId.HasValue
                || this.PendingFrom.HasValue
                || this.State is not ("active" or "due"))
                return [];
            decimal price = this.PlanPrice.Value;
            // Strictly higher price: with a current price of 50, plans at 50 are left out and one
            // at 60 is kept.
            return this.Plans.Where(p => p.PlanId != this.PlanId.Value && p.Price > price).ToList();
        }
    }
}
