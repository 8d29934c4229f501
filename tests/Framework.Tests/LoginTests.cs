/*
 * Checks User.Login against the users seeded in the shared ClubDatabase: a successful login with
 * its customer user, refusals, and logins whose user has no enabled customer link.
 */
using Framework.Entities.Users;
using Framework.Enums;
using Xunit;

namespace Framework.Tests;

[Collection(nameof(ClubDatabase))]
public class LoginTests(ClubDatabase database)
{
    [Fact]
    public void UserLogsInWithEmailAndPassword()
    {
        var result = User.Login("admin@club.local", ClubDatabase.Password);

        Assert.Equal(LoginResultType.Success, result.Type);
        var customerUser = Assert.Single(result.CustomerUsers);
        Assert.Equal("employee@club.local", customerUser.TransactorId.Email);
        Assert.Equal("admin@club.local", customerUser.UserId.Email);
    }

    [Theory]
    [InlineData("admin@club.local", "λάθος")]
    [InlineData("unknown@club.local", ClubDatabase.Password)]
    public void WrongPasswordOrUnknownEmailIsRefused(string email, string password)
    {
        // A wrong password and an unknown email give the same result type, so the answer does not
        // tell which of the two was wrong.
        Assert.Equal(LoginResultType.InvalidUsernameOrPassword, User.Login(email, password).Type);
    }

    [Fact]
    public void UserWithoutEnabledCustomerUserGetsNoCustomerUser()
    {
        var disabled = User.Login("disabled@club.local", ClubDatabase.Password);
        Assert.Equal(LoginResultType.Success, disabled.Type);
        // A user whose links are not enabled still gets Success, but with an empty list; only a
        // user with no transactor at all gets NoTransactorForUser.
        Assert.Empty(disabled.CustomerUsers);

        Assert.Equal(LoginResultType.NoTransactorForUser, User.Login("nobody@club.local", ClubDatabase.Password).Type);
    }
}
