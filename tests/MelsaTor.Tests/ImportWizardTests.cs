using System.Reflection;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using Framework.Functions;
using Framework.XPO;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Win.Forms;
using Xunit;

namespace MelsaTor.Tests;

[Collection(nameof(Club))]
public class ImportWizardTests(Club club)
{
    // Members imported from a file with a bad payment type in one row: answered Yes, the wizard saves the two good rows alone.
    [Fact]
    public void ImportSavesOnlyTheGoodRows() => Ui.Run(() =>
    {
        Assert.True(club.LoggedIn);
        var file = Path.Combine(Path.GetTempPath(), "melsator-import.csv");
        File.WriteAllText(file, "LastName,FirstName,RegCode,PaymentTypeId\nImport,One,IMP-1,\nImport,Two,IMP-2,\nImport,Bad,IMP-3,99\n");
        using var wizard = new frmImportWizard { Text = "Import" };
        wizard.Show();
        // The file's rows as the wizard's file button reads them.
        typeof(frmImportWizard).GetField("_table", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(wizard, FileSystemFunctions.LoadFile(file).Tables[0]);
        Ui.Field<LookUpEdit>(wizard, "_type").EditValue = typeof(Member);
        using var timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f != wizard && f.Visible && f.Text == wizard.Text).ToList()
            .ForEach(box => box.DialogResult = DialogResult.Yes);
        timer.Start();

        Ui.Field<SimpleButton>(wizard, "_import").PerformClick();

        Assert.Equal(["IMP-1", "IMP-2"], new XPQuery<Member>(XPOHelper.CreateSession()).Where(m => m.LastName == "Import").Select(m => m.RegCode).OrderBy(c => c).ToList());
    });
}
