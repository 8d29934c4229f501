namespace Framework.WebApi.Client;

/// <summary>
/// Response containing a page of SMS logs plus account-level information.
/// </summary>
/// <param name="Logs">A list of SMS logs.</param>
/// <param name="Balance">The available amount of credit.</param>
/// <param name="Charged">A dictionary of charged amounts keyed by Currency code.</param>
public sealed record SmsLogsResponse(
    List<SmsLog> Logs,
    decimal Balance,
    Dictionary<string, decimal> Charged
);
