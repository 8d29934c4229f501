using DevExpress.Xpo;
using Framework;
using Framework.Entities.Customers;
using Framework.Functions;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Messages;
using MelsaTor.Core.Entities.Transactors;

namespace MelsaTor.Core.Services;

/// <summary>What a club has done against the things it needs before it can be run: its members,
/// its own details, its debts and its balance.</summary>
public sealed record ClubSetupStep(ClubSetupStepKind Kind, bool Done, IReadOnlyList<string> Missing);

/// <summary>
/// Steps keep the order Load adds them: members, club details, then debts and balance when
/// included.
/// </summary>
public sealed class ClubSetup(IReadOnlyList<ClubSetupStep> steps)
{
    public IReadOnlyList<ClubSetupStep> Steps { get; } = steps;

    public int DoneCount => Steps.Count(step => step.Done);

    /// <summary>
    /// With no steps listed this is true, since All holds on an empty list.
    /// </summary>
    public bool IsComplete => Steps.All(step => step.Done);

    /// <summary>Whether the club still lacks its members or its debts.</summary>
    public bool IsStarting => Steps.Any(step => step.Kind is ClubSetupStepKind.Members or ClubSetupStepKind.Debts && !step.Done);

    /// <param name="includeDebts">Whether the debts step is listed.</param>
    /// <param name="includeBalance">Whether the balance step is listed; it is done when the balance is positive
    /// or any message has been sent.</param>
    public static ClubSetup Load(Session session, bool includeDebts = true, bool includeBalance = true)
    {
        // With no customer every club detail is listed as missing and the balance step rests on
        // messages alone.
        var customer = GenericFunctions.GetCustomer(session);
        var steps = new List<ClubSetupStep>
        {
            new(ClubSetupStepKind.Members, Count<Member>(session) > 0, Array.Empty<string>())
        };

        // Captions of the missing fields, shown to the user; the step is done only when none are
        // missing.
        var club = new List<string>();
        if (customer?.PresidentId is null) club.Add(typeof(Customer).GetDBItemPropertyCaption(nameof(Customer.PresidentId)));
        if (customer?.SecretaryGeneralId is null) club.Add(typeof(Customer).GetDBItemPropertyCaption(nameof(Customer.SecretaryGeneralId)));
        if (string.IsNullOrWhiteSpace(customer?.SMSName)) club.Add(typeof(Customer).GetDBItemPropertyCaption(nameof(Customer.SMSName)));
        steps.Add(new ClubSetupStep(ClubSetupStepKind.ClubDetails, club.Count == 0, club));

        if (includeDebts)
            steps.Add(new ClubSetupStep(ClubSetupStepKind.Debts, Count<Installment>(session) > 0, Array.Empty<string>()));
        if (includeBalance)
            steps.Add(new ClubSetupStep(ClubSetupStepKind.Balance, customer?.Balance > 0 || Count<Message>(session) > 0, Array.Empty<string>()));

        return new ClubSetup(steps);
    }

    /// <summary>
    /// Count() over the whole table, without a filter; a null result counts as zero.
    /// </summary>
    private static int Count<T>(Session session) => Convert.ToInt32(session.Evaluate<T>(DevExpress.Data.Filtering.CriteriaOperator.Parse("Count()"), null) ?? 0);
}
