/*
 * Login outcomes numbered from None 0; Error stands apart at 99.
 */
namespace Framework.Enums;

public enum LoginResultType
{
    None,
    Success,
    InvalidUsernameOrPassword,
    NoTransactorForUser,
    Error = 99
}
