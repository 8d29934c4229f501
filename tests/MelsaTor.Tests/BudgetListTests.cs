using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraEditors;
using Framework.Win.Controls.Editor;
using Framework.Win.Controls.Grid;
using Framework.Win.Forms;
using Framework.XPO;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Win.Forms;
using MelsaTor.Win.Helpers;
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
        main.Show();
        ExternalLinkHelper.ProcessExternalLink("melsator://" + nameof(Budget));
        var list = (xucGrid)Ui.Field<DocumentManager>(main, "documentManager").View.Documents.First(d => (d.Control as xucGrid)?.LoadedObjectType == typeof(Budget)).Control;
        list.LoadData();
        list.GridView.ActiveFilterString = "[Year] = 2071";
        list.GridView.FocusedRowHandle = 0;
        Ui.All(list.Ribbon).OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).First(i => i.Text == Framework.Localization.Generic.Edit).PerformClick();
        var form = Application.OpenForms.OfType<frmEdit>().Last();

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
