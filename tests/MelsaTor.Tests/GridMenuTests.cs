using System.Drawing;
using System.Windows.Forms;
using Framework.Win.Controls.Grid;
using MelsaTor.Core.Entities.Transactors;
using Xunit;

namespace MelsaTor.Tests;

[Collection(nameof(Club))]
public class GridMenuTests(Club club)
{
    // A command that GridMenus adds to the member list's ribbon finds its list through the click's sender, the ribbon's bar
    // manager: anonymise, clicked as the user clicks it, opens its dialog over the list's form.
    [Fact]
    public void AnonymiseFromTheMemberListRibbonOpensItsDialogOverTheList() => Ui.Run(() =>
    {
        Assert.True(club.LoggedIn);
        // The program's caption of the command and of its dialog (its resources are internal).
        var caption = (string)Club.Program.Assembly.GetType("MelsaTor.Win.Localization.Generic")
            .GetProperty("AnonymiseMembers", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(null);
        using var host = new Form { Size = new Size(1200, 700) };
        var list = new xucGrid(typeof(Member)) { Dock = DockStyle.Fill };
        host.Controls.Add(list);
        host.Show();
        Form dialog = null, owner = null;
        using var timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            dialog ??= Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != host && f.Visible && f.Text == caption);
            owner ??= dialog?.Owner;
            dialog?.Close();
        };
        timer.Start();

        Ui.All(list.Ribbon).OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).First(i => i.Text == caption).PerformClick();

        Assert.NotNull(dialog);
        Assert.Same(host, owner);
    });
}
