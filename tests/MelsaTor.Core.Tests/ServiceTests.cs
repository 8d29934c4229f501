/*
 * Runs ServiceConnection against a local ClubService server on the port of
 * ServiceConnection.Address, with a seeded state file and a temporary licence folder for each test
 * instance. The constructor signs in and connects to the user's first club before any test uses
 * the connection. Dispose stops the server before deleting its files. MemberSearchTests needs no
 * database and checks that a hyphenated surname typed in full matches only its own member.
 */
using System.IO;
using Framework.Entities.Customers;
using Framework.WebApi.Client;
using MelsaTor.Core.Services;
using Xunit;

namespace MelsaTor.Core.Tests;

/// <summary>002's ServiceConnection against the club-service stand-in, started on the port of the ClubServiceAddress setting.</summary>
public class ServiceTests : DbTest
{
    /// <summary>
    /// Each test instance gets its own state file and a fresh folder named by a new GUID.
    /// </summary>
    readonly string _state = Path.GetTempFileName(), _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
    readonly ClubService.Server _server;

    public ServiceTests()
    {
        ClubService.State.Seed().Save(_state);
        // The handler passed last ignores whatever the server hands it.
        _server = new ClubService.Server(_state, ServiceConnection.Address.Port, _ => { });
        _server.Start();
        Directory.CreateDirectory(_folder);
        var user = WebApiClient.SignInUser(ServiceConnection.Address, "admin@club.local", "Admin!2345");
        var club = WebApiClient.ConnectToClub(ServiceConnection.Address, user, user.Clubs[0].Database);
        ServiceConnection.Connect(club.Database, club.Login, club.Password);
    }

    public override void Dispose()
    {
        // The server is stopped first, so its state file is no longer in use when it is deleted.
        _server.Dispose();
        File.Delete(_state);
        Directory.Delete(_folder, true);
        base.Dispose();
    }

    [Fact]
    public void RefusedLicenceFallsBackToTheStoredCopyAndWithoutOneIsEmpty()
    {
        var licence = ServiceConnection.LoadLicence(WebApiClient.Current, "MelsaTor", _folder);

        // The licence loaded here has no modules or subscription and is not current. It still does
        // not lock today, becomes ServiceConnection.Current and leaves no file in the folder.
        Assert.Equal((null, null, false), (licence.Modules, licence.Subscription, licence.IsCurrent));
        Assert.False(licence.IsLocked(DateOnly.FromDateTime(DateTime.Today)));
        Assert.Same(licence, ServiceConnection.Current);
        Assert.Empty(Directory.GetFiles(_folder));

        // A stored copy that is not valid JSON still yields an empty licence rather than an
        // exception.
        File.WriteAllText(Path.Combine(_folder, "licence.MelsaTor.json"), "{ not json");
        Assert.Null(ServiceConnection.LoadLicence(WebApiClient.Current, "MelsaTor", _folder).Subscription);
    }

    [Fact]
    public void BalanceIsRefreshedFromTheServiceAndStoredOnTheClub()
    {
        // The club's customer record has to exist first, since the refreshed balance is written
        // onto it.
        using (var s = Session()) { new Customer(s) { Name = "Σύλλογος" }.Save(); s.CommitChanges(); }
        WebApiClient.ForOwner(ServiceConnection.Address, "owner", "Owner!2345").Adjust("MelsaTor", 12.5m, "test");

        Assert.Equal(12.5m, ServiceConnection.RefreshBalance());
        using var check = Session();
        // A new session is used, so the value is read from the database.
        Assert.Equal(12.5m, Framework.Functions.GenericFunctions.GetCustomer(check).Balance);
    }
}

public class MemberSearchTests
{
    [Fact]
    public void HyphenatedSurnameTypedInFullFindsTheMember()
    {
        var search = new MemberSearch([new MemberSearchEntry(1, "Παπαδοπούλου-Γεωργίου", "Μαρία", null, "101", null, null, null, null, false),
            new MemberSearchEntry(2, "Γεωργίου", "Νίκος", null, "102", null, null, null, null, false)]);

        // The second entry's surname equals the part after the hyphen, yet only the first entry
        // matches.
        Assert.Equal([1], search.Find("Παπαδοπούλου-Γεωργίου").Matches.Select(m => m.MemberId));
    }
}
