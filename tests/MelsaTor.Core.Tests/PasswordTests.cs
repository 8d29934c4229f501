/*
 * Sets up the club service with a state file whose club is this test's own database. A user with
 * the old password is created in that database, the password is changed through the web API
 * client, and logins are then checked directly against the database.
 */
using System.Data.Common;
using System.IO;
using DevExpress.Xpo;
using Framework.Entities.Customers;
using Framework.Entities.Users;
using Framework.Enums;
using Framework.Functions;
using Framework.WebApi.Client;
using MelsaTor.Core.Services;
using Xunit;

namespace MelsaTor.Core.Tests;

/// <summary>A password changed through the club service holds at the program's next login, which checks it in the club's database.</summary>
public class PasswordTests : DbTest
{
    /// <summary>
    /// The service's state file lives in a temp file, and the override of Dispose deletes it before
    /// the base disposal tears down the database.
    /// </summary>
    readonly string _state = Path.GetTempFileName();

    public override void Dispose()
    {
        File.Delete(_state);
        base.Dispose();
    }

    [Fact]
    public void PasswordChangedThroughTheServiceIsTheOneTheClubDatabaseTakes()
    {
        // The service's club is this test's database, and its user the database's user with the old password.
        var database = new DbConnectionStringBuilder { ConnectionString = ((DevExpress.Xpo.DB.MSSqlConnectionProvider)XpoDefault.DataLayer.ConnectionProvider).ConnectionString };
        // The first seeded club is pointed at the data source and catalog of the test's own
        // connection string. The first user is then given that club, so the service changes the
        // password in this database.
        var state = ClubService.State.Seed();
        (state.Clubs[0].DataSource, state.Clubs[0].Database) = ((string)database["data source"], (string)database["initial catalog"]);
        state.Users[0].Clubs = [state.Clubs[0].Database];
        state.Save(_state);
        using (var s = Session())
        {
            // The password is stored through EncryptString, the form the login compares against.
            var user = new User(s) { Email = "admin@club.local", Password = "Admin!2345".EncryptString() };
            new CustomerUser(s) { UserId = user, TransactorId = NewMember(s, "Παπάς", "Νίκος", "1"), UserRoleId = new UserRole(s) { Name = "Όλοι", Enabled = true }, Enabled = true };
            s.CommitChanges();
        }
        // The server listens on the port of ServiceConnection.Address, and its callback discards
        // whatever it is given.
        using var server = new ClubService.Server(_state, ServiceConnection.Address.Port, _ => { });
        server.Start();

        WebApiClient.ChangeUserPassword(server.Address, "admin@club.local", "Admin!2345", "Νέος-6789");

        // After the change the old password fails and the new one succeeds, so the service's
        // change reached the database the login reads.
        Assert.Equal(LoginResultType.InvalidUsernameOrPassword, User.Login("admin@club.local", "Admin!2345").Type);
        Assert.Equal(LoginResultType.Success, User.Login("admin@club.local", "Νέος-6789").Type);
    }
}
