using System.Collections.Generic;

namespace Framework.WebApi.Client;

/// <summary>
/// Deletes one or more user records (FAC_User tables).
/// </summary>
/// <param name="Emails">Gets or sets the list of email addresses or identifiers to retrieve. Cannot be null.</param>
/// <param name="MoveReferencesTo">The name of the login that the current user is to be deleted.</param>
internal sealed record LoginDeletion(List<string> Emails, string MoveReferencesTo);
