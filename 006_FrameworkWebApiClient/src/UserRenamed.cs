using System.Collections.Generic;

namespace Framework.WebApi.Client;

/// <summary>
/// Contains the results of a rename operation for one or more email addresses, identifying any unreachable emails.
/// </summary>
internal sealed record UserRenamed(List<string> Unreachable);
