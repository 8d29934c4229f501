/*
 * Immutable portal details, where the join address and join embed code default to null.
 */
namespace Framework.WebApi.Client;

public sealed record ClubPortal(Guid Id, string Address, string EmbedCode, string? JoinAddress = null, string? JoinEmbedCode = null);
