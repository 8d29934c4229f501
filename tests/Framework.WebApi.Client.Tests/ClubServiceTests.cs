using System.IO;
using System.Net;
using System.Net.Sockets;
using ClubService;
using Framework.WebApi.Client;
using Xunit;

namespace Framework.WebApi.Client.Tests;

/// <summary>Each test runs 006's WebApiClient against its own club service stand-in on a free 127.0.0.1 port.</summary>
public sealed class ClubServiceTests : IDisposable
{
    private const string Email = "admin@club.local", Password = "Admin!2345";
    private readonly string _stateFile = Path.GetTempFileName();
    private readonly Server _server;
    private Uri Address => _server.Address;

    public ClubServiceTests()
    {
        var state = State.Seed();
        state.Clubs[0].VoucherMobiles["7"] = "306912345678";
        state.Save(_stateFile);
        var port = new TcpListener(IPAddress.Loopback, 0);
        port.Start();
        var free = ((IPEndPoint)port.LocalEndpoint).Port;
        port.Stop();
        _server = new Server(_stateFile, free, _ => { });
        _server.Start();
    }

    public void Dispose()
    {
        _server.Dispose();
        File.Delete(_stateFile);
    }

    /// <summary>The program's path: the user's door, the club's connection, then the club door with that connection's login.</summary>
    private WebApiClient Club()
    {
        var user = WebApiClient.SignInUser(Address, Email, Password);
        var connection = WebApiClient.ConnectToClub(Address, user, user.Clubs[0].Database);
        return new WebApiClient(Address, connection.Database, connection.Login, connection.Password);
    }

    private void SetBalance(decimal amount) => WebApiClient.ForOwner(Address, "owner", "Owner!2345").Adjust("MelsaTor", amount, "test");

    [Fact]
    public void SignInConnectsToTheClubDatabase()
    {
        var user = WebApiClient.SignInUser(Address, Email, Password);
        var connection = WebApiClient.ConnectToClub(Address, user, Assert.Single(user.Clubs).Database);

        Assert.Equal(("MelsaTor", "localhost"), (connection.Database, connection.DataSource));
        using var club = new WebApiClient(Address, connection.Database, connection.Login, connection.Password);
        Assert.Equal(0m, club.GetBalance());
    }

    [Fact]
    public void WrongPasswordIsRefusedAndRepeatedFailuresLockTheDoor()
    {
        Assert.Equal(401, Assert.Throws<WebApiException>(() => WebApiClient.SignInUser(Address, Email, "wrong")).StatusCode);
        for (var i = 0; i < 5; i++) Assert.Throws<WebApiException>(() => WebApiClient.SignInUser(Address, "nobody@club.local", "wrong"));
        Assert.Equal(429, Assert.Throws<WebApiException>(() => WebApiClient.SignInUser(Address, "nobody@club.local", "wrong")).StatusCode);
    }

    [Fact]
    public void LicenceRequestIsRefused()
    {
        using var club = Club();
        Assert.Equal(403, Assert.Throws<WebApiException>(() => club.GetSubscription()).StatusCode);
    }

    [Fact]
    public void SmsWithoutBalanceIsRefusedAsLowBalance()
    {
        using var club = Club();
        var refused = Assert.Throws<WebApiException>(() => club.SendSms("Καλημέρα", "MelsaTor", ["306912345678"]));

        Assert.True(refused.IsLowBalance);
        Assert.Equal((0m, Estimates.SmsPart), (refused.Balance, refused.Needed));
    }

    [Fact]
    public void SentSmsStatusMovesOnInTheLogs()
    {
        SetBalance(1m);
        using var club = Club();
        var sent = club.SendSms("Καλημέρα", "MelsaTor", ["306912345678", "306987654321"]);
        var bulkIds = sent.Results.Select(r => r.BulkId).ToList();

        var first = club.GetSmsLogs(bulkIds, 2);
        var second = club.GetSmsLogs(bulkIds);

        Assert.Equal(1m - 2 * Estimates.SmsPart, sent.Balance);
        Assert.All(first.Logs, log => Assert.Equal("PENDING", log.StatusGroup));
        Assert.All(second.Logs, log => Assert.Equal(("DELIVERED", Estimates.SmsPart), (log.StatusGroup, second.Charged[log.MessageId])));
    }

    [Fact]
    public void VoucherIsIssuedCancelledAndNotSentTwice()
    {
        SetBalance(1m);
        using var club = Club();

        Assert.Equal("306912345678", club.IssueVoucherCode(7).Mobile);
        Assert.Equal(409, Assert.Throws<WebApiException>(() => club.IssueVoucherCode(7)).StatusCode);
        Assert.True(club.CancelVoucherCode(7).Cancelled);
        Assert.False(club.GetVoucherCode(7).Sent);
        Assert.Equal(400, Assert.Throws<WebApiException>(() => club.IssueVoucherCode(8)).StatusCode);
    }
}
