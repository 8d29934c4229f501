using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using Framework.Win.Controls.Grid;
using MelsaTor.Core.Entities.Assemblies;
using MelsaTor.Core.Entities.Transactors;
using Xunit;

namespace MelsaTor.Tests;

[Collection(nameof(Club))]
public class ListColumnTests(Club club)
{
    // The member list shows its columns in the entity's order (the names first), the record's creation and change after
    // them, and each user column once.
    [Fact]
    public void MemberListColumnsFollowTheEntitysOrder() => Ui.Run(() =>
    {
        var columns = ListColumns(typeof(Member));
        var fields = columns.Select(c => c.FieldName).ToList();
        Assert.Equal(["FirstName", "LastName"], fields.Take(2));
        Assert.Equal(["DateCreated", "UserCreatedName", "DateLastModified", "UserLastModifiedName"], fields.Skip(fields.Count - 4));
        Assert.Equal(columns.Count, columns.Select(c => c.Caption).Distinct().Count());
    });

    // The settings' short form ("", shown in the list, edited): the elections list shows the valid ballots and hides the notes.
    [Fact]
    public void ElectionListShowsAndHidesColumnsByTheShortForm() => Ui.Run(() =>
    {
        var fields = ListColumns(typeof(Election)).Select(c => c.FieldName).ToList();
        Assert.Contains("Valid", fields);
        Assert.DoesNotContain("Notes", fields);
    });

    private List<GridColumn> ListColumns(Type type)
    {
        Assert.True(club.LoggedIn);
        using var host = new Form { Size = new Size(1200, 700) };
        var list = new xucGrid(type) { Dock = DockStyle.Fill };
        host.Controls.Add(list);
        host.Show();
        return list.GridView.VisibleColumns.Cast<GridColumn>().ToList();
    }
}
