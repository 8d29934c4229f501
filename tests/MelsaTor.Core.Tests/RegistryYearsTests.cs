/*
 * Saves three protocol entries, two of them in the same year, and checks that Registry.GetYears
 * returns each year once, newest first.
 */
using MelsaTor.Core.Entities.Registries;
using Xunit;

namespace MelsaTor.Core.Tests;

public class RegistryYearsTests : DbTest
{
    [Fact]
    public void YearFilterHoldsEachYearOfTheProtocolOnce()
    {
        using var s = Session();
        foreach (var date in new[] { new DateTime(2024, 3, 1), new DateTime(2024, 5, 2), new DateTime(2025, 1, 9) })
            new Registry(s) { Date = date, Subject = "Θέμα" }.Save();
        s.CommitChanges();

        // GetYears takes no session, so the entries are committed before it is called.
        Assert.Equal([2025, 2024], Registry.GetYears());
    }
}
