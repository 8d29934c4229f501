using Framework;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Benefits;
using MelsaTor.Core.Entities.Transactors;
using Xunit;

namespace MelsaTor.Tests;

[Collection(nameof(Club))]
public class StartTests(Club club)
{
    // Program.Main: the login with the connection file (no club service), then the main window with the club's name and the accordion menu.
    [Fact]
    public void ProgramStartsWithConnectionFileToMainWindow()
    {
        Assert.True(club.LoggedIn);
        Assert.EndsWith(" - MelsaTor", club.MainTitle);
        Assert.Equal(3, club.Pages.Count);
        Assert.Equal(club.Pages, club.Menu);
    }

    // The licence's modules decide which lists and designers the menu offers; types of no module are always there.
    [Fact]
    public void MainMenuHoldsWhatTheLicenceAllows() => Ui.Run(() =>
    {
        try
        {
            GlobalVariables.LicensedModules = ["secretariat"];
            var pages = Win.Functions.GetMainMenuPages();
            Assert.Equal(["FavoritesPage", "Navigation", "Administration"], pages.Select(p => p.Name));
            var items = pages.SelectMany(p => p.Items.Concat(p.Groups.SelectMany(g => g.Items))).Select(i => i.Name).ToList();
            Assert.Contains(nameof(Member), items);
            Assert.Contains("DesignReceipt", items);
            Assert.DoesNotContain(nameof(Benefit), items);
            Assert.DoesNotContain(nameof(Voucher), items);
            Assert.DoesNotContain("DesignVoucher", items);

            GlobalVariables.LicensedModules = ["secretariat", "benefits", "vouchers"];
            items = Win.Functions.GetMainMenuPages().SelectMany(p => p.Groups.SelectMany(g => g.Items)).Select(i => i.Name).ToList();
            Assert.Contains(nameof(Benefit), items);
            Assert.Contains(nameof(Voucher), items);
            Assert.Contains("DesignVoucher", items);
        }
        finally
        {
            GlobalVariables.LicensedModules = null;
        }
    });
}
