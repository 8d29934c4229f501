using System.Windows.Forms;
using DevExpress.XtraEditors;
using Framework.Win.Controls.Editor;
using Framework.XPO;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Win.Forms;
using Xunit;

namespace MelsaTor.Tests;

[Collection(nameof(Club))]
public class BudgetLinesGridTests(Club club)
{
    // An amount typed into the budget window's lines grid goes into the line, and the totals line under the grid follows it.
    [Fact]
    public void AmountTypedInTheLinesGridReachesTheLineAndTheTotals() => Ui.Run(() =>
    {
        Assert.True(club.LoggedIn);
        var session = XPOHelper.CreateSession();
        var budget = new Budget(session) { Year = 2072 };
        budget.Lines.Add(new BudgetLine(session) { Side = BudgetSide.Income, Amount = 500m });
        session.CommitChanges();
        using var main = new frmFluentMain();
        var form = EditAfterListClosedTests.EditFromList<Budget>(main, "[Year] = 2072", out _);
        var lines = Ui.All(form).OfType<CollectionEditUserControl>().Single();

        // The amount cell of the line is focused as a click does, and its editor shown as F2 does.
        var grid = Ui.All(lines).OfType<DataGridView>().Single();
        grid.CurrentCell = grid.Rows[0].Cells["colAmount"];
        var view = lines.GridView;
        view.ShowEditor();
        Ui.All(grid).OfType<SpinEdit>().Single().EditValue = 650m;
        view.CloseEditor();

        Assert.Equal(650m, ((BudgetLine)view.GetRow(0)).Amount);
        Assert.Contains($"{650m:N2}", Ui.All(form).OfType<LabelControl>().Single(c => c.Name == "labelTotals").Text);
    });
}
