using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Framework.Win.Controls.Editor;
using Framework.Win.Controls.Grid;
using Framework.Win.Forms;
using Framework.XPO;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Win.Forms;
using Xunit;

namespace MelsaTor.Tests;

[Collection(nameof(Club))]
public class BudgetListTests(Club club)
{
    // A budget opened from the budget list and given an expense line in its window: the list's totals show the line once saved.
    [Fact]
    public void BudgetListShowsTheTotalsSavedFromItsEditWindow() => Ui.Run(() =>
    {
        using var main = new frmFluentMain();
        var form = EditFromList(main, 2071, out var budget, out var list);

        // A new line starts on the expense side.
        Ui.Field<BarButtonItem>(Ui.All(form).OfType<CollectionEditUserControl>().Single(), "bbiAdd").PerformClick();
        var line = Application.OpenForms.OfType<frmEdit>().Last();
        Ui.All(line).OfType<SpinEdit>().First(c => c.Name == "editAmount").EditValue = 200m;
        Save(line);
        Save(form);

        Assert.Equal(200m, XPOHelper.CreateSession().GetObjectByKey<Budget>(budget.RecordId).ExpenseTotal);
        Assert.Equal((200m, 300m), ((decimal)list.GridView.GetRowCellValue(0, "ExpenseTotal"), (decimal)list.GridView.GetRowCellValue(0, "Result")));
    });

    // An amount typed into the budget window's lines grid goes into the line, and the totals line under the grid follows it.
    [Fact]
    public void AmountTypedInTheLinesGridReachesTheLineAndTheTotals() => Ui.Run(() =>
    {
        using var main = new frmFluentMain();
        var form = EditFromList(main, 2072, out _, out _);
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

    // A budget of the year with one income line of 500, opened by the budget list's Edit.
    frmEdit EditFromList(frmFluentMain main, int year, out Budget budget, out xucGrid list)
    {
        Assert.True(club.LoggedIn);
        var session = XPOHelper.CreateSession();
        budget = new Budget(session) { Year = year };
        budget.Lines.Add(new BudgetLine(session) { Side = BudgetSide.Income, Amount = 500m });
        session.CommitChanges();
        return EditAfterListClosedTests.EditFromList<Budget>(main, $"[Year] = {year}", out list);
    }

    static void Save(frmEdit form)
    {
        Ui.Field<BarButtonItem>(form, "bbiSave").PerformClick();
        Assert.True(Ui.Until(() => form.IsDisposed || !form.Visible));
    }
}
