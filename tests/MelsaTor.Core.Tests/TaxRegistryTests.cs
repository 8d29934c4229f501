/*
 * Starts a TaxRegistryServer on the port of the TaxRegistryAddress setting, serving registry.xml
 * from the test output folder. It checks that Functions.GetAFMInfo looks up a tax number with the
 * credentials stored on the club's customer record. A known number maps into the returned info
 * with nothing reported. An unknown number returns null and reports exactly one message carrying
 * the registry's error code.
 */
using System.Configuration;
using System.IO;
using Framework.Entities.Customers;
using MelsaTor.Core.Common;
using Xunit;

namespace MelsaTor.Core.Tests;

/// <summary>002's GetAFMInfo with the club's registry credentials, against the tax-registry stand-in on the port of the TaxRegistryAddress setting.</summary>
public class TaxRegistryTests : DbTest
{
    readonly TaxRegistry.TaxRegistryServer _server = new(new Uri(ConfigurationManager.AppSettings["TaxRegistryAddress"]).Port,
        Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "registry.xml"));

    public TaxRegistryTests() => _server.Start();

    public override void Dispose()
    {
        _server.Dispose();
        base.Dispose();
    }

    [Fact]
    public void TaxNumberIsLookedUpWithTheClubsCredentialsAndAFailureIsReportedAsNone()
    {
        using var s = Session();
        // GetAFMInfo reads these credentials from the saved club record, so the record is
        // committed before the lookup.
        var club = new Customer(s) { Name = "Σύλλογος", AADEUsername = "MELSATOR", AADEPassword = "melsator1" };
        club.Save();
        s.CommitChanges();

        var info = Functions.GetAFMInfo("800000002", s);
        Assert.Equal(("800000002", "ΠΑΠΑΔΟΠΟΥΛΟΣ ΚΑΙ ΣΙΑ Ο.Ε.", true), (info.Afm, info.Name, info.Active));
        Assert.Empty(Reported);

        // A failed lookup is not thrown; the method returns null and the error goes to Reported.
        Assert.Null(Functions.GetAFMInfo("123456789", s));
        Assert.Contains("RG_WS_PUBLIC_WRONG_AFM", Assert.Single(Reported));
        Assert.Null(Functions.GetAFMInfo("", s));
    }
}
