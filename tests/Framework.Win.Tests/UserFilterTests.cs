/*
 * Drives the generic grid list of transactors in a real WinForms host: the test turns on the
 * filter row through its ribbon button, types into the Email cell, saves the condition with the
 * Create filter button and checks the criteria stored. A second host then opens a fresh list and
 * clicks the saved filter's tree node to apply it. Open waits until the list shows both rows, and
 * every row count below depends on that.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using Framework.Entities.Customers;
using Framework.Entities.Filters;
using Framework.Entities.Transactors;
using Framework.Win.Controls.Grid;
using Framework.XPO;
using Xunit;

namespace Framework.Win.Tests;

/// <summary>
/// xUnit runs the tests of one collection one after another and gives this class the collection's
/// shared Club instance.
/// </summary>
[Collection(nameof(Club))]
public class UserFilterTests(Club club)
{
    // The list's filter row, turned on from its ribbon button, filters the list by what is typed in a column's cell; "Create
    // filter" saves that condition as a user filter, which, chosen in the filter panel of the list opened anew, filters it again.
    [Fact]
    public void AConditionTypedInTheFilterRowIsSavedAsAUserFilterAndAppliedWhenChosen() => Ui.Run(() =>
    {
        // Sets the current user before any list is built, using whichever customer user the query
        // returns first.
        GlobalVariables.CustomerUser = new XPQuery<CustomerUser>(XPOHelper.CreateSession()).First();
        using (var host = new Form { Size = new Size(900, 600) })
        {
            var list = Open(host);
            // The button is found by its data binding, not by its caption, so it must be the only
            // bar button bound to OptionsView.ShowAutoFilterRow, or Single throws.
            list.Ribbon.Items.OfType<BarButtonItem>().Single(i => i.DataBindings.Cast<Binding>().Any(b => b.BindingMemberInfo.BindingMember == "OptionsView.ShowAutoFilterRow")).PerformClick();
            var grid = Ui.All(list.GridView.GridControl).OfType<DataGridView>().First();
            // Each DataGridView column holds its GridColumn in Tag, so the email column's index
            // can pick the matching cell of the filter row.
            var email = grid.Columns.Cast<DataGridViewColumn>().Single(c => ((GridColumn)c.Tag).FieldName == nameof(TransactorCore.Email)).Index;
            // The row's cells stand under the column headers, one for each column in order.
            grid.Controls.Cast<Control>().Where(c => c is not ScrollBar).ElementAt(email).Text = "cashier";
            // Of the two transactors loaded, only one has "cashier" in its email.
            Assert.Equal(1, list.GridView.RowCount);

            // The Create filter click below opens a modal input box and returns only once the box
            // closes. This timer keeps ticking inside that modal loop, every 50 ms, until the box
            // appears, then fills it in and accepts it.
            var answer = new System.Windows.Forms.Timer { Interval = 50 };
            answer.Tick += (s, e) =>
            {
                if (Application.OpenForms.OfType<XtraInputBoxForm>().FirstOrDefault() is not { } box) return;
                // Stopped before the box is filled, so a later tick cannot act on the box a second
                // time.
                answer.Stop();
                Ui.All(box).OfType<TextEdit>().Single().Text = "Ταμίες";
                box.AcceptButton.PerformClick();
            };
            answer.Start();
            Ui.All(list).OfType<SimpleButton>().Single(b => b.Text == Localization.Generic.CreateFilter).PerformClick();
            answer.Dispose();
        }
        // A new session reads what was committed. The filter row stores its condition as a
        // Contains match on Email.
        Assert.Equal("Contains([Email], 'cashier')", new XPQuery<UserFilterItem>(XPOHelper.CreateSession()).Single(f => f.Caption == "Ταμίες").CriteriaString);

        using (var host = new Form { Size = new Size(900, 600) })
        {
            var list = Open(host);
            // A freshly opened list applies no saved filter, so both rows are back.
            Assert.Equal(2, list.GridView.RowCount);
            var tree = Ui.All(list.Accordion).OfType<TreeView>().Single();
            var node = Flatten(tree.Nodes).Single(n => n.Text == "Ταμίες");
            // TreeView raises NodeMouseClick from its protected OnNodeMouseClick, so reflection
            // stands in for a real mouse click. The Y value is 5 pixels into the node's bounds.
            typeof(TreeView).GetMethod("OnNodeMouseClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(tree, [new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 10, node.Bounds.Y + 5)]);
            Assert.Equal(1, list.GridView.RowCount);
            Assert.Equal("cashier@club.local", (list.GridView.GetRow(0) as TransactorCore)?.Email);
        }
    });

    /// <summary>
    /// Docks a grid list for TransactorCore into the host, shows the host, and fails unless the
    /// view reaches exactly two rows.
    /// </summary>
    static xucGrid Open(Form host)
    {
        var list = new xucGrid(typeof(TransactorCore)) { Dock = DockStyle.Fill };
        host.Controls.Add(list);
        host.Show();
        Assert.True(Ui.Until(() => list.GridView.RowCount == 2));
        return list;
    }

    /// <summary>
    /// Walks the tree depth-first, parents before children, so nested filter nodes are found as
    /// well.
    /// </summary>
    static IEnumerable<TreeNode> Flatten(TreeNodeCollection nodes) => nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Flatten(n.Nodes)));
}
