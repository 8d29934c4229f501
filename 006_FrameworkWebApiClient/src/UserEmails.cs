using System.Collections.Generic;

namespace Framework.WebApi.Client;

/// <summary>
/// Represents the criteria for identifying user logins (FAC_User table).
/// </summary>
/// <param name="Emails">Gets or sets the list of email addresses to query. Cannot be null.</param>
internal sealed record UserEmails(List<string> Emails);
