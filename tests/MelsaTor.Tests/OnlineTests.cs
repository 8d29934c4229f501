/*
 * Exercises two online jobs of the program through reflection on its static members. The
 * translation test queues a string, starts the background worker and checks the saved row. The
 * update test runs AppInstallation's update check with a temporary package folder while reported
 * errors are captured.
 */
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using DevExpress.Data.Filtering;
using Framework;
using Framework.XPO;
using MelsaTor.Core.Entities.Satellites;
using MelsaTor.Win.Helpers;
using Velopack;
using Velopack.Locators;
using Xunit;

namespace MelsaTor.Tests;

/// <summary>The program's jobs that reach the local hosts stand-in: the background translation and the update check.</summary>
[Collection(nameof(Club))]
public class OnlineTests(Club club)
{
    /// <summary>
    /// Both access levels are included so reflection finds the program's members whether they are
    /// private or public.
    /// </summary>
    const BindingFlags Static = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

    // A string the main window queued for translation is translated by the background pass and saved as a Translation.
    [Fact]
    public void PendingStringIsTranslatedAndSaved() => Ui.Run(() =>
    {
        Assert.True(club.LoggedIn);
        // The expected "Αποθήκευση" only holds when the default culture is Greek.
        Assert.Equal("el", CultureInfo.DefaultThreadCurrentCulture.TwoLetterISOLanguageName);
        // A fresh Guid keeps the id unique, so rows from earlier runs cannot satisfy the checks
        // below.
        var id = "Tests.Save." + Guid.NewGuid().ToString("N");
        var translations = (DevExpress.Xpo.XPCollection<Translation>)Club.Program.GetField("Translations", Static).GetValue(null);
        Club.Program.GetMethod("FindOrAddPendingTranslation", Static).Invoke(null,
            [id, (Func<Translation>)(() => new Translation(translations.Session) { ResourceStringID = id, InvariantString = "&Save", Value = string.Empty })]);

        ((BackgroundWorker)Club.Program.GetField("TranslationWorker", Static).GetValue(null)).RunWorkerAsync();

        // The worker runs asynchronously, so this polls until the row appears in the in-memory
        // collection.
        Assert.True(Ui.Until(() => translations.Any(t => t.ResourceStringID == id)));
        Assert.Equal("Αποθήκευση", translations.Single(t => t.ResourceStringID == id).Value);
        using var session = XPOHelper.CreateSession();
        // A new session reads from the database, proving the value was saved and not only held in
        // memory.
        Assert.Equal("Αποθήκευση", session.FindObject<Translation>(CriteriaOperator.Parse("ResourceStringID = ?", id))?.Value);
    });

    // An installed copy whose release feed lists nothing newer goes on starting, with no error reported.
    [Fact]
    public void UpdateCheckThatFindsNothingLetsStartupGoOn()
    {
        var errors = new List<Exception>();
        var handler = ErrorLog.Handler;
        // Every reported error goes to this list; the finally block restores the previous handler.
        ErrorLog.Handler = (e, source) => errors.Add(e);
        try
        {
            var packages = Path.Combine(Path.GetTempPath(), "MelsaTorTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(packages);
            // The locator presents an installed version 1.0.0 with the temp folder as its package
            // directory.
            var manager = new UpdateManager(AppInstallation.ReleasesAddress, null, new TestVelopackLocator(AppInstallation.PackageId, "1.0.0", packages));
            // False means startup goes on rather than exiting for an update.
            var exit = (bool)typeof(AppInstallation).GetMethod("Update", Static).Invoke(null, [manager, new string[0]]);
            Assert.False(exit);
            Assert.Empty(errors);
            Directory.Delete(packages, true);
        }
        finally
        {
            ErrorLog.Handler = handler;
        }
    }
}
