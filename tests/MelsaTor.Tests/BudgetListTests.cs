using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Framework.Win.Controls.Editor;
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
        Assert.True(club.LoggedIn);
        var session = XPOHelper.CreateSession();
        var budget = new Budget(session) { Year = 2071 };
        budget.Lines.Add(new BudgetLine(session) { Side = BudgetSide.Income, Amount = 500m });
        session.CommitChanges();
        using var main = new frmFluentMain();
        var form = EditAfterListClosedTests.EditFromList<Budget>(main, "[Year] = 2071", out var list);

        // A new line starts on the expense side.
        Ui.Field<BarButtonItem>(Ui.All(form).OfType<CollectionEditUserControl>().Single(), "bbiAdd").PerformClick();
        var line = Application.OpenForms.OfType<frmEdit>().Last();
        Ui.All(line).OfType<SpinEdit>().First(c => c.Name == "editAmount").EditValue = 200m;
        Save(line);
        Save(form);

        Assert.Equal(200m, XPOHelper.CreateSession().GetObjectByKey<Budget>(budget.RecordId).ExpenseTotal);
        Assert.Equal((200m, 300m), ((decimal)list.GridView.GetRowCellValue(0, "ExpenseTotal"), (decimal)list.GridView.GetRowCellValue(0, "Result")));
    });

    static void Save(frmEdit form)
    {
        Ui.Field<BarButtonItem>(form, "bbiSave").PerformClick();
        Assert.True(Ui.Until(() => form.IsDisposed || !form.Visible));
    }
}
