namespace Framework.WebApi.Client;

/// <summary>
/// Represents an SMS log entry in the system.
/// </summary>
/// <param name="MessageId">The id of the message associated with the log.</param>
/// <param name="BulkId">The id of the bulk associated with the log.</param>
/// <param name="Destination">The destination of the message.</param>
/// <param name="Status">The status of the message.</param>
/// <param name="StatusGroup">The status description of the message.</param>
/// <param name="Error">The error code of the message.</param>
/// <param name="PricePerMessage">The cost of sending a single message according to the message price.</param>
/// <param name="Currency">The currency of the PricePerMessage.</param>
/// <param name="MessageCount">The count of messages in the log.</param>
/// <param name="DoneAt">The date and time when the message was delivered, rejected, undelivered or expired.</param>
public sealed record SmsLog(
    string MessageId,
    string BulkId,
    string Destination,
    string Status,
    string StatusGroup,
    string? Error,
    decimal? PricePerMessage,
    string? Currency,
    int MessageCount,
    DateTimeOffset? DoneAt
);
