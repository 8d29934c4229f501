using DevExpress.XtraBars.Docking2010;
using Framework;
using Framework.Enums;
using Framework.Win.Controls.Grid;
using Framework.Win.Enums;
using MelsaTor.Core.Common.CustomAttributes;
using MelsaTor.Core.Entities.Satellites;
using MelsaTor.Win.Controls;
using MelsaTor.Win.Forms;
using MelsaTor.Win.Helpers;
using Xunit;

namespace MelsaTor.Tests;

/// <summary>A melsator: link, What's new, and the names the exit dialog and the reference tables show.</summary>
[Collection(nameof(Club))]
public class LinkAndNamesTests(Club club)
{
    // A link names a main menu item by its name and opens it, as a click on it does: here the list of a reference table.
    [Fact]
    public void LinkOpensTheMenuItemItNames() => Ui.Run(() =>
    {
        Assert.True(club.LoggedIn);
        using var main = new frmFluentMain();
        ExternalLinkHelper.ProcessExternalLink("melsator://" + nameof(EducationLevel));
        var documents = Ui.Field<DocumentManager>(main, "documentManager").View.Documents;
        Assert.Contains(documents, d => (d.Control as xucGrid)?.LoadedObjectType == typeof(EducationLevel));
    });

    // What's new shows the release feed's notes (as text under Mono, where WebBrowser has no engine).
    [Fact]
    public void WhatsNewShowsTheReleaseNotes() => Ui.Run(() =>
    {
        using var whatsNew = new xucGithub();
        var text = Ui.Field<System.Windows.Forms.RichTextBox>(whatsNew, "_text");
        Assert.True(Ui.Until(() => text.Text.Contains("Έκδοση 1.0.0")));
    });

    // Every exit choice and every reference table is shown by its caption, never by its code name.
    [Fact]
    public void ExitChoicesAndTablesShowCaptions()
    {
        Assert.All(Enum.GetValues(typeof(ApplicationExitAction)).Cast<Enum>(), a => Assert.NotEqual(a.ToString(), a.GetEnumItemCaption()));
        var tables = typeof(EducationLevel).Assembly.GetTypes().Where(t => t.IsDefined(typeof(GenericTablePropertiesAttribute), true)).ToList();
        Assert.NotEmpty(tables);
        Assert.All(tables, t => Assert.NotEqual(t.Name, t.GetCaption(captionType: CaptionType.Plural)));
    }
}
