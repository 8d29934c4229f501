/*
 * Opens a saved transactor whose activities are stored as code|description pairs joined by @. It
 * checks that the edit screen lists one entry per pair, keyed by code, and that the address
 * caption is in Greek.
 */
using DevExpress.XtraEditors;
using Framework.XPO;
using MelsaTor.Core.Entities.Transactors;
using Xunit;

namespace MelsaTor.Tests;

[Collection(nameof(Club))]
public class TransactorScreenTests(Club club)
{
    // The transactor's screen lists the activities stored with it (code|description, joined by @), under Greek captions.
    [Fact]
    public void TransactorScreenListsItsStoredActivities() => Ui.Run(() =>
    {
        Assert.True(club.LoggedIn);
        var session = XPOHelper.CreateSession();
        var transactor = new Transactor(session) { Name = "ΤΑΞΙΔΙΑ Ο.Ε.", FirmActivities = "79110000|ΤΑΞΙΔΙΩΤΙΚΑ ΠΡΑΚΤΟΡΕΙΑ@79901000|ΚΡΑΤΗΣΕΙΣ" };
        // The transactor is saved but not committed; the form opens on the same session, so it
        // sees the object as it stands.
        transactor.Save();

        var form = Framework.Win.Functions.OpenEditForm(session.GetClassInfo(typeof(Transactor)), transactor, out _);
        Assert.True(Ui.Until(() => form.Visible));
        var list = Ui.All(form).OfType<ListBoxControl>().Single(c => c.Name == "lbFirmActivities");
        // Each list item is a key and value pair with the code as its key; two pairs give two
        // items in stored order.
        Assert.Equal(["79110000", "79901000"], list.Items.Cast<KeyValuePair<string, string>>().Select(a => a.Key));
        Assert.StartsWith("Διεύθυνση", Ui.Field<DevExpress.XtraLayout.LayoutControlItem>(Ui.All(form).OfType<MelsaTor.Win.Controls.Edit.xucTransactor>().Single(), "lciAddress").Text);
        form.Close();
    });
}
