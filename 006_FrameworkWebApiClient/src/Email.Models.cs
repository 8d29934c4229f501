/*
 * Records for the JSON returned when sending email and when reading email logs, keyed by the
 * snake_case names in their attributes.
 */
namespace Framework.WebApi.Client;

using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

public sealed record EmailSendResponse(
    [property: JsonPropertyName("results")] List<EmailSendResult> Results,
    [property: JsonPropertyName("charged")] decimal Charged,
    [property: JsonPropertyName("balance")] decimal Balance,
    [property: JsonPropertyName("from")] string From,
    [property: JsonPropertyName("sender_replaced")] bool SenderReplaced);

/// <summary>
/// The nullable members accept JSON null; with the default converter, done_at must be ISO 8601 text
/// to parse into DateTimeOffset.
/// </summary>
public sealed record EmailLog(
    [property: JsonPropertyName("message_id")] string MessageId,
    [property: JsonPropertyName("bulk_id")] string? BulkId,
    [property: JsonPropertyName("to")] string To,
    [property: JsonPropertyName("status")] string Status,
    [property: JsonPropertyName("status_group")] string? StatusGroup,
    [property: JsonPropertyName("error")] string? Error,
    [property: JsonPropertyName("price_per_message")] decimal? PricePerMessage,
    [property: JsonPropertyName("currency")] string? Currency,
    [property: JsonPropertyName("done_at")] DateTimeOffset? DoneAt);

/// <summary>
/// Unlike the send response, charged here maps string keys to decimal amounts, so a plain JSON
/// number there fails to deserialize.
/// </summary>
public sealed record EmailLogsResponse(
    [property: JsonPropertyName("logs")] List<EmailLog> Logs,
    [property: JsonPropertyName("balance")] decimal Balance,
    [property: JsonPropertyName("charged")] Dictionary<string, decimal> Charged);
