/*
 * Saves two members and a user filter item for the pivot screen, whose layout has the last name as
 * its row field. It opens the screen in a host form, clicks that item in the filter panel's tree
 * and checks that both surnames appear in the pivot's grid. The records are committed and their
 * session closed before the screen is built.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraPivotGrid;
using Framework.Entities.Filters;
using Framework.Win.Controls.Grid;
using Framework.Win.Extensions;
using Framework.XPO;
using MelsaTor.Core.Entities.Transactors;
using Xunit;

namespace MelsaTor.Tests;

[Collection(nameof(Club))]
public class PivotTests(Club club)
{
    // The pivot screen lists the user's pivot tables (user filters of the screen, of any record type); choosing one, as the
    // user clicks it in the filter panel, loads its records laid out as it was saved.
    [Fact]
    public void ChoosingAPivotOfTwoMembersShowsThem() => Ui.Run(() =>
    {
        Assert.True(club.LoggedIn);
        // This control only builds the saved layout XML and is never shown.
        var layout = new PivotGridControl();
        layout.Fields.Add(nameof(Member.LastName), PivotArea.RowArea);
        using (var session = XPOHelper.CreateSession())
        {
            new Member(session) { LastName = "Πιβοτίδης", FirstName = "Άρης" }.Save();
            new Member(session) { LastName = "Πιβοτίδου", FirstName = "Ήρα" }.Save();
            new UserFilterItem(session) { ControlType = typeof(xucPivot), ItemType = typeof(Member), Caption = "Μέλη ανά επώνυμο", LayoutXml = layout.SaveLayoutToXmlString() }.Save();
            session.CommitChanges();
        }
        using var host = new Form { Size = new Size(1200, 700) };
        var screen = new xucPivot { Dock = DockStyle.Fill };
        host.Controls.Add(screen);
        host.Show();

        var tree = Ui.All(screen.Accordion).OfType<TreeView>().Single();
        var node = Flatten(tree.Nodes).Single(n => n.Text == "Μέλη ανά επώνυμο");
        // OnNodeMouseClick is protected, so it is invoked by reflection with a left click at a
        // point inside the node's row, taking the same path as a user's click.
        typeof(TreeView).GetMethod("OnNodeMouseClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .Invoke(tree, [new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 10, node.Bounds.Y + 5)]);

        // The pivot shows its result in a DataGridView, where the first cell of each row holds the
        // row field's value.
        var shown = Ui.All(screen.Pivot).OfType<DataGridView>().First().Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value).ToList();
        Assert.Contains("Πιβοτίδης", shown);
        Assert.Contains("Πιβοτίδου", shown);
    });

    /// <summary>
    /// Walks the tree depth first, each node before its children, so nested items are found as well
    /// as top-level ones.
    /// </summary>
    static IEnumerable<TreeNode> Flatten(TreeNodeCollection nodes) => nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Flatten(n.Nodes)));
}
