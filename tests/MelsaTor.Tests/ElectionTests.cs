using System.Windows.Forms;
using DevExpress.XtraEditors;
using Framework.Win.Controls.Editor;
using Framework.XPO;
using MelsaTor.Core.Entities.Assemblies;
using MelsaTor.Win.Controls.Edit;
using Xunit;

namespace MelsaTor.Tests;

[Collection(nameof(Club))]
public class ElectionTests(Club club)
{
    // Votes typed digit by digit into an election window's candidates grid are stored whole and counted: 10 ranks above 9.
    [Fact]
    public void TwoDigitVotesTypedInTheCandidatesGridAreStoredWholeAndCounted() => Ui.Run(() =>
    {
        Assert.True(club.LoggedIn);
        var session = XPOHelper.CreateSession();
        var election = new Election(session) { Body = "Typed votes", Seats = 1 };
        election.Candidates.Add(new ElectionCandidate(session) { Index = 1, Crosses = 9 });
        election.Candidates.Add(new ElectionCandidate(session) { Index = 2 });
        session.CommitChanges();
        var form = Framework.Win.Functions.OpenEditForm(session.GetClassInfo(typeof(Election)), election, out _);
        Assert.True(Ui.Until(() => form.Visible));
        var candidates = Ui.Field<CollectionEditUserControl>(Ui.All(form).OfType<xucElection>().Single(), "_candidates");

        // The second candidate's crosses cell is focused as a click does, its editor shown as F2 does, and 1, then 0, typed in.
        var grid = Ui.All(candidates).OfType<DataGridView>().Single();
        grid.CurrentCell = grid.Rows[1].Cells["colCrosses"];
        var view = candidates.GridView;
        view.ShowEditor();
        var editor = Ui.All(grid).OfType<SpinEdit>().Single();
        editor.EditValue = 1m;
        editor.EditValue = 10m;
        view.CloseEditor();

        Assert.Equal(10, ((ElectionCandidate)view.GetRow(1)).Crosses);
        Assert.Equal(1, view.GetRowCellValue(1, "Rank"));
    });
}
