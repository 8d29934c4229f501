/*
 * Immutable records for a sign-in result: a token with expiry, the email, a list of clubs, and a
 * pending count that defaults to zero.
 */
using System;
using System.Collections.Generic;

namespace Framework.WebApi.Client {

public sealed record UserClub (string Database, string Name);

public sealed record UserSignIn (string Token, DateTimeOffset ExpiresAt, string Email, List<UserClub> Clubs, int PendingClubs = 0);

}
