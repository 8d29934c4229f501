/*
 * Immutable records: a club's database connection details and credentials with a customer Guid,
 * and a status string for an added user.
 */
using System;

namespace Framework.WebApi.Client {

public sealed record ClubConnection (
   string Name,
   string DataSource,
   string Database,
   string Login,
   string Password,
   Guid   CustomerGuid);

public sealed record UserAdded (string Status);

}
