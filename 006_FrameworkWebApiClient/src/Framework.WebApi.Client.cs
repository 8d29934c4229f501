/*
 * Declares the shapes a web API client exchanges: fixed decimal estimates, an exception that
 * carries an HTTP status code with optional balance figures, and records for sign-in, balance, SMS
 * send and log requests and their responses.
 */
using System.Net.Http.Json;
using System.Text.Json.Serialization;

namespace Framework.WebApi.Client;

public static class Estimates
{
    public const decimal SmsPart   = 0.0551m;
    public const decimal Email     = 0.0009m;
    public const decimal AddressCheck = 0.0040m;
    public const decimal MinimumTopup = 0.50m;
}

public sealed class WebApiException : Exception
{
    public int       StatusCode { get; }
    public decimal?  Balance    { get; }
    public decimal?  Needed     { get; }

    /// <summary>
    /// Only 402, HTTP Payment Required, counts as low balance; any other status leaves this false
    /// even when Balance and Needed are set.
    /// </summary>
    public bool IsLowBalance => StatusCode == 402;

    /// <summary>
    /// Balance and Needed stay null unless the caller passes them.
    /// </summary>
    public WebApiException(int statusCode, string message,
        decimal? balance = null, decimal? needed = null)
        : base(message)
    {
        StatusCode = statusCode;
        Balance    = balance;
        Needed     = needed;
    }
}

// ── internal request / response records ───────────────────────────────────────

internal sealed record SignInRequest(string Database, string Login, string Password);
internal sealed record SignInResponse(string Token, DateTimeOffset ExpiresAt, decimal Balance);
internal sealed record BalanceResponse(decimal Balance);
internal sealed record SmsSendRequest(string Text, string Sender, List<string> Recipients);
internal sealed record LogsRequest(List<string> BulkIds);

// ── public DTO records ─────────────────────────────────────────────────────────

public sealed record SmsMessage(
    string MessageId,
    string Destination,
    string Status,
    string StatusGroup);

/// <summary>
/// ErrorCode 0 and a null Error are the defaults when a result is built without them.
/// </summary>
public sealed record SmsSendResult(
    string BulkId,
    List<SmsMessage> Messages,
    int ErrorCode = 0,
    string? Error = null);

public sealed record SmsSendResponse(
    List<SmsSendResult> Results,
    decimal Charged,
    decimal Balance);
