/*
 * Stores a parent location and a child under it, then opens the locations tree screen and waits
 * for its TreeList to be bound to a DataTable. It checks that the child's ParentId column holds
 * the parent's LocationId and that the list is enabled once loaded.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using Framework.Win.Controls.Grid;
using Framework.XPO;
using MelsaTor.Core.Entities.Satellites;
using Xunit;

namespace MelsaTor.Tests;

[Collection(nameof(Club))]
public class TreeTests(Club club)
{
    // A tree list (locations, accounts) loads its rows with the list's own query over SqlClient: a child under its parent.
    [Fact]
    public void TreeLoadsItsRowsWithTheirParents() => Ui.Run(() =>
    {
        using (var session = XPOHelper.CreateSession())
        {
            var region = new Location(session) { Name = "Αττική" };
            // The parent is committed first, so its LocationId exists before the child refers to
            // it.
            session.CommitChanges();
            new Location(session) { Name = "Αθήνα", ParentId = region.LocationId };
            session.CommitChanges();
        }
        using var host = new Form { Size = new Size(900, 600) };
        var tree = new xucTree(typeof(Location)) { Dock = DockStyle.Fill };
        host.Controls.Add(tree);
        host.Show();

        var list = Ui.Field<TreeList>(tree, "treeList");
        // The rows arrive after the screen is shown, so the test waits for the data source rather
        // than reading it at once.
        Assert.True(Ui.Until(() => list.DataSource is DataTable));
        // Rows are keyed by name; a repeated name among the loaded rows would make ToDictionary
        // throw.
        var rows = ((DataTable)list.DataSource).Rows.Cast<DataRow>().ToDictionary(r => (string)r["Name"]);
        Assert.Equal(rows["Αττική"]["LocationId"], rows["Αθήνα"]["ParentId"]);
        Assert.True(list.Enabled);
    });
}
