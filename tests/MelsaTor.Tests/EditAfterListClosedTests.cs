/*
 * Checks that an edit window opened from a list still saves after that list's tab is closed. The
 * shared EditFromList helper opens a list through a melsator link on the main window, filters it
 * down to one row, and presses the ribbon's Edit. It is also used by other UI tests.
 */
using System.Windows.Forms;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraEditors;
using Framework.Win.Controls.Grid;
using Framework.Win.Forms;
using Framework.XPO;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Win.Forms;
using MelsaTor.Win.Helpers;
using Xunit;

namespace MelsaTor.Tests;

[Collection(nameof(Club))]
public class EditAfterListClosedTests(Club club)
{
    // A member's edit window, opened from the members list, saves the member after the list's tab is closed.
    [Fact]
    public void MemberSavesAfterItsListIsClosed() => Ui.Run(() =>
    {
        Assert.True(club.LoggedIn);
        var session = XPOHelper.CreateSession();
        // The ticks make the RegCode unique, so the filter on it leaves exactly the one row
        // EditFromList focuses.
        var member = new Member(session) { FirstName = "Closed", LastName = "List", RegCode = "CL-" + DateTime.Now.Ticks };
        session.CommitChanges();
        using var main = new frmFluentMain();
        var form = EditFromList<Member>(main, $"[RegCode] = '{member.RegCode}'", out var list);

        var view = Ui.Field<DocumentManager>(main, "documentManager").View;
        // The list's document is closed through the document manager's controller before the
        // window saves, so the save cannot depend on the list.
        view.Controller.Close(view.Documents.First(d => d.Control == list));
        Ui.All(form).OfType<TextEdit>().First(c => c.Name == "teFatherName").Text = "Saved";
        Ui.Field<DevExpress.XtraBars.BarButtonItem>(form, "bbiSave").PerformClick();

        // Saving hides or disposes the window. The wait pumps messages until it does or the
        // timeout passes.
        Assert.True(Ui.Until(() => form.IsDisposed || !form.Visible));
        // A fresh session reads the stored row, not the cached object of the first session.
        Assert.Equal("Saved", XPOHelper.CreateSession().GetObjectByKey<Member>(member.RecordId).FatherName);
    });

    // Opens the list of T by its menu link on the shown main window, and its Edit on the one row the filter leaves.
    internal static frmEdit EditFromList<T>(frmFluentMain main, string filter, out xucGrid list)
    {
        main.Show();
        ExternalLinkHelper.ProcessExternalLink("melsator://" + typeof(T).Name);
        // The list is found as the document whose grid loads T, so other open documents are
        // skipped.
        list = (xucGrid)Ui.Field<DocumentManager>(main, "documentManager").View.Documents.First(d => (d.Control as xucGrid)?.LoadedObjectType == typeof(T)).Control;
        list.LoadData();
        list.GridView.ActiveFilterString = filter;
        // Row 0 after filtering is the single matching row. Edit acts on the focused row.
        list.GridView.FocusedRowHandle = 0;
        Ui.All(list.Ribbon).OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).First(i => i.Text == Framework.Localization.Generic.Edit).PerformClick();
        // The window Edit opened is the last frmEdit among the open forms.
        return Application.OpenForms.OfType<frmEdit>().Last();
    }
}
