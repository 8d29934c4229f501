/*
 * Immutable record of one history entry: its author, a date with offset, and a message.
 */
using System;

namespace Framework.WebApi.Client {

public sealed record HistoryEntry (string Author, DateTimeOffset Date, string Message);

}
