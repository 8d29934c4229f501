/*
 * Writes a fresh temp folder with one name-day line for today and one dictionary entry, then
 * starts LocalHosts.Server on the port of the TranslateAddress setting. The tests check that
 * GreekNameDays and GoogleTranslate read those files. xUnit builds a new instance per test, so
 * each test gets its own folder and server, and Dispose removes both.
 */
using System.Configuration;
using System.Globalization;
using Framework.External;
using Xunit;

namespace Framework.Tests;

/// <summary>The name-day feed and the translation endpoint, reached through the settings, answered by stubs/LocalHosts from its own data files.</summary>
public sealed class ExternalTests : IDisposable
{
    private readonly string _data = Path.Combine(Path.GetTempPath(), "localhosts-" + Guid.NewGuid().ToString("N"));
    private readonly LocalHosts.Server _server;

    public ExternalTests()
    {
        Directory.CreateDirectory(_data);
        // The key is today's month-day, so the feed has a name day for the current date whenever
        // the test runs; the comma-separated names come back as two entries.
        File.WriteAllLines(Path.Combine(_data, "namedays.txt"), [DateTime.Today.ToString("MM-dd") + "\tΑνδρέας, Ανδριάνα"]);
        File.WriteAllLines(Path.Combine(_data, "dictionary.txt"), ["el\tSave changes\tΑποθήκευση αλλαγών"]);
        _server = new LocalHosts.Server(_data, new Uri(ConfigurationManager.AppSettings["TranslateAddress"]).Port);
        _server.Start();
    }

    public void Dispose()
    {
        _server.Dispose();
        Directory.Delete(_data, true);
    }

    [Fact]
    public void TodaysNameDaysAreRead()
    {
        var today = Assert.Single(GreekNameDays.Namedays());
        Assert.Equal(DateTime.Today, today.Date);
        Assert.Equal(["Ανδρέας", "Ανδριάνα"], today.Names);
    }

    [Fact]
    public void TextIsTranslatedOrLeftWithoutTranslation()
    {
        var greek = CultureInfo.GetCultureInfo("el-GR");
        Assert.Equal("Αποθήκευση αλλαγών", GoogleTranslate.TranslateText("Save changes", greek));
        // Text missing from the dictionary gives null, not the original text.
        Assert.Null(GoogleTranslate.TranslateText("Not in the dictionary", greek));
    }
}
