/*
 * Runs the RallaDex tax-registry client against a TaxRegistryServer that RegistryFixture starts
 * once per test class, on the port of the TaxRegistryAddress setting and with registry.xml from
 * the output folder. Every test goes through Lookup, which calls the client as GetAFMInfo does.
 * The tests check either how a registry record maps into AfmInfo or that a registry error record
 * surfaces as an AadeAfmInfoException carrying its code.
 */
using System.Configuration;
using RallaDex.FirmRegistryInfoClient;
using TaxRegistry;
using Xunit;

namespace RallaDex.Tests
{
    /// <summary>
    /// xUnit creates this before the first test of AfmLookupTests and disposes it after the last,
    /// so the server keeps its port for the whole class.
    /// </summary>
    public sealed class RegistryFixture : IDisposable
    {
        readonly TaxRegistryServer server;

        public RegistryFixture()
        {
            var address = new Uri(ConfigurationManager.AppSettings["TaxRegistryAddress"]);
            server = new TaxRegistryServer(address.Port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "registry.xml"));
            server.Start();
        }

        public void Dispose() => server.Dispose();
    }

    public class AfmLookupTests : IClassFixture<RegistryFixture>
    {
        /// <summary>
        /// The fixture parameter is not used; taking it is what makes xUnit create and share the
        /// server.
        /// </summary>
        public AfmLookupTests(RegistryFixture registry) { }

        // As MelsaTor.Core's Functions.GetAFMInfo calls it: the client is disposed as soon as the call is under way.
        static AfmInfo Lookup(string afm, string username = "MELSATOR", string password = "melsator1")
        {
            var task = Task.Run(() =>
            {
                using (IAadeAfmInfoClient client = AadeAfmInfoClient.Create(username, password))
                {
                    return client.GetAfmInfo(afm);
                }
            });
            // Wait rethrows a failed lookup wrapped in an AggregateException, which the error
            // tests depend on.
            task.Wait();
            return task.Result.AfmInfo;
        }

        [Fact]
        public void KnownTaxNumberMapsIntoAfmInfoTrimmed()
        {
            // The spaces around the number are trimmed from the returned Afm.
            var info = Lookup(" 800000002 ");

            Assert.Equal("800000002", info.Afm);
            Assert.Equal("ΠΑΠΑΔΟΠΟΥΛΟΣ ΚΑΙ ΣΙΑ Ο.Ε.", info.Name);
            Assert.Equal("ΤΑΞΙΔΙΑ ΠΑΠΑΔΟΠΟΥΛΟΣ", info.CommercialName);
            Assert.Equal("Ο.Ε.", info.LegalStatus);
            Assert.Equal("Α' ΑΘΗΝΩΝ", info.Doy.Description);
            Assert.Equal(("ΠΑΝΕΠΙΣΤΗΜΙΟΥ", "25", "10679", "ΑΘΗΝΑ"),
                (info.BusinessAddress.Street, info.BusinessAddress.Number, info.BusinessAddress.ZipCode, info.BusinessAddress.Area));
            Assert.Equal(new DateTime(2011, 5, 16), info.RegistrationDate);
            Assert.Null(info.StopDate);
            Assert.True(info.Active);
            Assert.Equal(AfmPersonType.Legal, info.PersonType);
            Assert.True(info.NormalVatSystem);
            // Each activity is rendered as code|description|primary; only the first one is
            // primary.
            Assert.Equal(new[] { "79110000|ΔΡΑΣΤΗΡΙΟΤΗΤΕΣ ΤΑΞΙΔΙΩΤΙΚΩΝ ΠΡΑΚΤΟΡΕΙΩΝ|True", "79901000|ΥΠΗΡΕΣΙΕΣ ΚΡΑΤΗΣΕΩΝ ΚΑΙ ΣΥΝΑΦΕΙΣ ΔΡΑΣΤΗΡΙΟΤΗΤΕΣ|False" },
                info.FirmActivities.Select(a => $"{a.Code}|{a.Description}|{a.Primary}"));
        }

        [Fact]
        public void PaddedNaturalPersonFlagAndStoppedFirm()
        {
            // Maps to a natural person whose firm has stopped, so Active is false and StopDate is
            // set.
            var info = Lookup("130000002");

            Assert.Equal(AfmPersonType.Natural, info.PersonType);
            Assert.False(info.Active);
            Assert.Equal(new DateTime(2019, 12, 31), info.StopDate);
            Assert.False(info.NormalVatSystem);
        }

        [Theory]
        [InlineData("MELSATOR", "melsator1", "123456789", "RG_WS_PUBLIC_WRONG_AFM")]
        [InlineData("MELSATOR", "wrong", "800000002", "RG_WS_PUBLIC_TOKEN_USERNAME_NOT_AUTHENTICATED")]
        public void RegistryErrorRecordRaisesAadeAfmInfoException(string username, string password, string afm, string code)
        {
            var ex = Assert.Throws<AggregateException>(() => Lookup(afm, username, password));

            // The message starts with the registry's error code followed by a colon.
            Assert.StartsWith(code + ":", Assert.IsType<AadeAfmInfoException>(ex.InnerException).Message);
        }
    }
}
