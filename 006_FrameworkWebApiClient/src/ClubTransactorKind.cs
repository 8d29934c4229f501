namespace Framework.WebApi.Client;

/// <summary>
/// Kind of a club record in the back-office list.
/// </summary>
public static class ClubTransactorKind
{
    /// <summary>Employee.</summary>
    public const string Employee = "Employee";

    /// <summary>Plain transactor.</summary>
    public const string Transactor = "Transactor";

    /// <summary>Transactor flagged as a club member.</summary>
    public const string Member = "Member";
}
