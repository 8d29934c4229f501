/*
 * Each test seeds a new state file from State.Seed, finds a free loopback port and starts the club
 * service Server on it. It then drives WebApiClient against that server; Dispose stops the server
 * and deletes the state file. Club() repeats the program's path of user sign-in, club connection
 * and club client. The tests cover sign-in and its lock-out, the refused licence request, SMS
 * charging and delivery status, and voucher codes on a real XPO database.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using ClubService;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using Framework.WebApi.Client;
using Framework.XPO;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Transactors;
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
        state.Save(_stateFile);
        // Port 0 makes the system choose a free port; the listener is stopped at once so the
        // Server can bind that number.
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

    /// <summary>
    /// Each test's state is seeded afresh with a balance of 0, so one adjustment of 1m gives the
    /// balance of 1 that the SMS and voucher tests count from.
    /// </summary>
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
        // After the wrong-password attempt, five more failed sign-ins are refused; the next one
        // gets 429.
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
        // One message to one number needs one SMS part, and the balance is 0, so the refusal
        // reports both.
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

        // Two numbers at one part each: 1 − 2 × SmsPart.
        Assert.Equal(1m - 2 * Estimates.SmsPart, sent.Balance);
        Assert.All(first.Logs, log => Assert.Equal("PENDING", log.StatusGroup));
        // The earlier read finds both messages pending; the later one finds them delivered, each
        // charged one part.
        Assert.All(second.Logs, log => Assert.Equal(("DELIVERED", Estimates.SmsPart), (log.StatusGroup, second.Charged[log.MessageId])));
    }

    [Fact]
    public void VoucherIsIssuedCancelledAndNotSentTwice()
    {
        // The club's database (in this run's SqlStandIn folder) as the program opens it, with a voucher of a member who has a mobile.
        XPOHelper.SuppressMemberInheritanceCheck();
        var dictionary = new DevExpress.Xpo.Metadata.ReflectionDictionary();
        dictionary.GetDataStoreSchema(typeof(Member).Assembly, typeof(BaseDBItem).Assembly);
        // SchemaAlreadyExists needs the tables in place; this is the MelsaTor database on
        // localhost that the connection test expects the server to report.
        XpoDefault.DataLayer = new ThreadSafeDataLayer(dictionary, XpoDefault.GetConnectionProvider("data source=localhost;initial catalog=MelsaTor", AutoCreateOption.SchemaAlreadyExists));
        int voucherId, none;
        using (var session = XPOHelper.CreateSession())
        {
            var voucher = new Voucher(session) { TransactorId = new Member(session) { LastName = "Ιωάννου", Mobile = "6912345678" }, AmountIssued = 50m };
            // A member with no mobile, for the 400 case below.
            var withoutMobile = new Voucher(session) { TransactorId = new Member(session) { LastName = "Νικολάου" }, AmountIssued = 50m };
            voucher.Save();
            withoutMobile.Save();
            session.CommitChanges();
            (voucherId, none) = (voucher.VoucherId, withoutMobile.VoucherId);
        }
        SetBalance(1m);
        using var club = Club();

        Assert.Equal("6912345678", club.IssueVoucherCode(voucherId).Mobile);
        // A second issue for the same voucher is refused with 409.
        Assert.Equal(409, Assert.Throws<WebApiException>(() => club.IssueVoucherCode(voucherId)).StatusCode);
        Assert.True(club.CancelVoucherCode(voucherId).Cancelled);
        // After cancelling, the code reads as not sent.
        Assert.False(club.GetVoucherCode(voucherId).Sent);
        Assert.Equal(400, Assert.Throws<WebApiException>(() => club.IssueVoucherCode(none)).StatusCode);
    }
}
