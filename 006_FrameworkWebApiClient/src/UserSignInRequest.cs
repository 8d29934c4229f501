/*
 * Internal request bodies: sign-in credentials, a database name to connect to, or an email
 * address.
 */
namespace Framework.WebApi.Client;

internal sealed record UserSignInRequest (string Email, string Password);

internal sealed record ConnectRequest (string Database);

internal sealed record UserCodeRequest (string Email);
