using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using Framework.Win.Controls.Grid;
using MelsaTor.Core.Entities.Accounting;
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

    // The settings' short form ("", shown in the list, edited): the elections list shows the valid ballots and hides the notes;
    // a lone bool (shown in the list): the voucher packets list shows the partner once, not its name again (both bind to the name,
    // so the columns are told apart by the property each is made for).
    [Theory]
    [InlineData(typeof(Election), "Valid", "Notes")]
    [InlineData(typeof(VoucherPacket), "TransactorId", "TransactorName")]
    public void ListShowsAndHidesColumnsByTheShortForms(Type type, string shown, string hidden) => Ui.Run(() =>
    {
        var columns = ListColumns(type).Select(c => c.Name).ToList();
        Assert.Contains("col" + shown, columns);
        Assert.DoesNotContain("col" + hidden, columns);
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
