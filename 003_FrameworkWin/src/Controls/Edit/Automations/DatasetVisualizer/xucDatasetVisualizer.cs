/*
 * Builds the whole view once, in the constructor, from the DataSet it is given. Each table gets a
 * tab with a read-only grid bound to it, and a last tab lists the relations. Later changes to the
 * set's tables or relations add no tabs.
 */
using System.Data;
using DevExpress.XtraEditors;

namespace Framework.Win.Controls.Edit.Automations.DatasetVisualizer;

/// <summary>
/// Shows the tables of a dataset, one tab each, and the relations between them.
/// </summary>
public class xucDatasetVisualizer : XtraUserControl
{
    public xucDatasetVisualizer(DataSet dataSet)
    {
        TabControl tabs = new() { Dock = DockStyle.Fill };
        foreach (DataTable table in dataSet.Tables)
        {
            // The caption carries the row count taken at construction, e.g. a table Orders with 12
            // rows gives "Orders (12)".
            TabPage page = new($"{table.TableName} ({table.Rows.Count})");
            page.Controls.Add(new DataGridView { Dock = DockStyle.Fill, DataSource = table, ReadOnly = true, AllowUserToAddRows = false });
            tabs.TabPages.Add(page);
        }

        // The Relations tab is added only when the set has at least one relation.
        if (dataSet.Relations.Count > 0)
        {
            TabPage relations = new("Relations");
            ListBox list = new() { Dock = DockStyle.Fill };
            foreach (DataRelation relation in dataSet.Relations)
            {
                // One line per relation, written parent first, then child, with TableRelation.One
                // and TableRelation.Many as they render in the interpolated string.
                list.Items.Add($"{relation.ParentTable.TableName} ({TableRelation.One}) → {relation.ChildTable.TableName} ({TableRelation.Many})");
            }

            relations.Controls.Add(list);
            tabs.TabPages.Add(relations);
        }

        Controls.Add(tabs);
    }
}
