/*
 * Records that System.Text.Json maps to the JSON of an address check and of email DNS records;
 * each JsonPropertyName fixes the key, so renaming a C# property leaves the wire format unchanged.
 */
namespace Framework.WebApi.Client;

using System.Collections.Generic;
using System.Text.Json.Serialization;

/// <summary>
/// Internal, so only code in this assembly builds the request body.
/// </summary>
internal sealed record AddressCheckRequest(
    [property: JsonPropertyName("addresses")] List<string> Addresses);

public sealed record AddressCheckResult(
    [property: JsonPropertyName("address")] string Address,
    [property: JsonPropertyName("status")] string Status);

// Hela svarsobjektet — results, charged och balance
public sealed record AddressCheckResponse(
    [property: JsonPropertyName("results")] List<AddressCheckResult> Results,
    [property: JsonPropertyName("charged")] decimal Charged,
    [property: JsonPropertyName("balance")] decimal Balance);

/// <summary>
/// Verified reports whether the record matched ExpectedValue.
/// </summary>
public sealed record EmailDnsRecord(
    [property: JsonPropertyName("type")] string Type,
    [property: JsonPropertyName("name")] string Name,
    [property: JsonPropertyName("expected_value")] string ExpectedValue,
    [property: JsonPropertyName("verified")] bool Verified);
