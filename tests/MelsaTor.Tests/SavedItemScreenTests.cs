/*
 * Opens saved records on their edit screens and drives the member list. A voucher must show its
 * member's name, and a transactor's typed code must be saved. The e-mail check started from the
 * list must be refused at the club's balance, with the message compared through the program's own
 * localized strings. Each test commits its records in its own session before opening a screen and
 * reads saved values back through a new session.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Framework.Enums;
using Framework.Functions;
using Framework.Win.Controls.Grid;
using Framework.XPO;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Transactors;
using Xunit;

namespace MelsaTor.Tests;

[Collection(nameof(Club))]
public class SavedItemScreenTests(Club club)
{
    /// <summary>
    /// Reads a static string property of the program's Generic localization class by reflection,
    /// public or not, so the expected text follows whatever language the resources supply.
    /// </summary>
    static string Text(string name) => (string)Club.Program.Assembly.GetType("MelsaTor.Win.Localization.Generic")
        .GetProperty(name, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(null);

    // A saved voucher opens again on its screen, which shows its member by name.
    [Fact]
    public void SavedVoucherReopensOnItsScreen() => Ui.Run(() =>
    {
        Assert.True(club.LoggedIn);
        var session = XPOHelper.CreateSession();
        var member = new Member(session) { FirstName = "Voucher", LastName = "Holder", RegCode = "V-1", PayrollAmount = 1000 };
        // The voucher refers to the member object itself, so one commit stores both.
        var voucher = new Voucher(session) { TransactorId = member, AmountIssued = 50, ExpirationDate = DateTime.Today.AddYears(1) };
        session.CommitChanges();

        var form = Framework.Win.Functions.OpenEditForm(session.GetClassInfo(typeof(Voucher)), voucher, out _);
        Assert.True(Ui.Until(() => form.Visible));
        // The member field shows the same name that the voucher reports as TransactorName.
        Assert.Equal(voucher.TransactorName, Ui.Field<TextEdit>(Ui.All(form).OfType<MelsaTor.Win.Controls.Edit.xucVoucher>().Single(), "teMember").Text);
        form.Close();
    });

    // Checking the list's e-mail addresses takes the new and the valid ones and leaves out the bounced one; at the club's
    // balance the check is refused with its count and price.
    [Fact]
    public void EmailCheckFromTheMemberListTakesNewAddresses() => Ui.Run(() =>
    {
        Assert.True(club.LoggedIn);
        var session = XPOHelper.CreateSession();
        // Three addresses: one never checked, one already valid and one not found; only the first
        // two count toward the check.
        foreach (var (code, status) in new[] { ("E-1", EmailStatus.None), ("E-2", EmailStatus.Valid), ("E-3", EmailStatus.NotFound) })
            new Member(session) { FirstName = "Mail", LastName = code, RegCode = code, Email = code + "@example.com", EmailStatus = status };
        session.CommitChanges();
        using var host = new Form { Size = new Size(1200, 700) };
        var list = new xucGrid(typeof(Member)) { Dock = DockStyle.Fill };
        host.Controls.Add(list);
        host.Show();
        list.LoadData();
        // The filter keeps only this test's members, so the count in the message is 2 whatever
        // else the list holds.
        list.GridView.ActiveFilterString = "StartsWith([RegCode], 'E-')";
        string shown = null;
        // The click does not return while the message box is open. A timer ticking every 100 ms
        // finds the box by its title, keeps its text from the first tick only and closes it.
        using var timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            if (Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != host && f.Visible && f.Text == Text("ValidateEmailAddresses")) is not { } box) return;
            shown ??= Ui.Field<string>(box, "msgbox_text");
            box.Close();
        };
        timer.Start();

        Ui.All(list.Ribbon).OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).First(i => i.Text == Text("ValidateEmailAddresses")).PerformClick();

        // Worked price: 2 addresses at 0.0040 each give 0.0080, shown together with the club's
        // current balance in the refusal text.
        Assert.Equal(string.Format(Text("ValidateEmailAddressesInsufficientBalance"), 2, 2 * 0.0040m, GenericFunctions.GetCustomer().Balance), shown);
    });

    // A transactor's code, typed on its screen, is saved with it.
    [Fact]
    public void TransactorCodeIsSavedFromItsScreen() => Ui.Run(() =>
    {
        Assert.True(club.LoggedIn);
        var session = XPOHelper.CreateSession();
        var transactor = new Transactor(session) { Name = "CODE O.E." };
        session.CommitChanges();

        var form = Framework.Win.Functions.OpenEditForm(session.GetClassInfo(typeof(Transactor)), transactor, out _);
        Assert.True(Ui.Until(() => form.Visible));
        Ui.All(form).OfType<TextEdit>().First(c => c.Name == "teRegCode").Text = "T-77";
        Ui.Field<DevExpress.XtraBars.BarButtonItem>(form, "bbiSave").PerformClick();
        Assert.True(Ui.Until(() => form.IsDisposed || !form.Visible));

        // A new session is used, so the code is read from the stored row.
        Assert.Equal("T-77", XPOHelper.CreateSession().GetObjectByKey<Transactor>(transactor.TransactorId).RegCode);
    });
}
