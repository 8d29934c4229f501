using DevExpress.Xpo;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Framework.XPO;
using MelsaTor.Core.Entities.Events;
using Xunit;

namespace MelsaTor.Tests;

[Collection(nameof(Club))]
public class NumberBoxTests(Club club)
{
    // A number typed into a spin box bound to a whole number that may be empty (an event's seats) is saved by the screen's Save.
    [Fact]
    public void EventSeatsTypedInItsScreenAreSaved() => Ui.Run(() =>
    {
        Assert.True(club.LoggedIn);
        var form = Framework.Win.Functions.OpenEditForm(XPOHelper.CreateSession().GetClassInfo(typeof(Event)), null, out _);
        Assert.True(Ui.Until(() => form.Visible));
        TextEdit Editor(string name) => Ui.All(form).OfType<TextEdit>().First(c => c.Name == name);
        Editor("editTitle").Text = "Συναυλία";
        Editor("editLocation").Text = "Αίθουσα";
        Editor("editSeats").MaskBox.Text = "40";
        Ui.Field<BarButtonItem>(form, "bbiSave").PerformClick();
        Assert.True(Ui.Until(() => form.IsDisposed || !form.Visible));

        Assert.Equal(40, new XPQuery<Event>(XPOHelper.CreateSession()).Single(e => e.Title == "Συναυλία").Seats);
    });
}
