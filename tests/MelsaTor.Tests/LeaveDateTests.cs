/*
 * Creates a committed member with a leave date, opens its edit form, clears the date through the
 * editor's text box and saves. It then reads the member in a new session and checks that the leave
 * date is now null.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Framework.XPO;
using MelsaTor.Core.Entities.Transactors;
using Xunit;

namespace MelsaTor.Tests;

[Collection(nameof(Club))]
public class LeaveDateTests(Club club)
{
    // A member's leave date emptied in the member's screen is saved empty, so the former member can be admitted again.
    [Fact]
    public void EmptiedLeaveDateIsSavedEmpty() => Ui.Run(() =>
    {
        Assert.True(club.LoggedIn);
        var session = XPOHelper.CreateSession();
        var member = new Member(session) { FirstName = "Leave", LastName = "Date", RegCode = "L-1", RegisterDate = new DateTime(2020, 1, 1), UnRegisterDate = new DateTime(2024, 6, 30) };
        session.CommitChanges();

        var form = Framework.Win.Functions.OpenEditForm(session.GetClassInfo(typeof(Member)), member, out _);
        Assert.True(Ui.Until(() => form.Visible));
        var date = Ui.All(form).OfType<DateEdit>().First(c => c.Name == "deUnRegisterDate");
        // The text is cleared through the mask box, as typing would clear it, not by setting
        // EditValue.
        date.MaskBox.Focus();
        date.MaskBox.Text = "";
        // Moving focus to another editor makes the date editor take the cleared text before Save
        // is clicked.
        Ui.All(form).OfType<TextEdit>().First(c => c.Name == "teRegCode").Focus();
        Ui.Field<BarButtonItem>(form, "bbiSave").PerformClick();
        Assert.True(Ui.Until(() => form.IsDisposed || !form.Visible));

        // A new session reads the stored row instead of the object still held by the form's
        // session.
        Assert.Null(XPOHelper.CreateSession().GetObjectByKey<Member>(member.TransactorId).UnRegisterDate);
    });
}
