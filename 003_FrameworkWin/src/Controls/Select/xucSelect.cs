/*
 * Shows the rows of the given type that meet the optional criteria in a single grid view, built in
 * code. Double-clicking the view calls SelectRow from the base class, and CurrentObject tells the
 * base class which row is focused.
 */
using DevExpress.Data.Filtering;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Framework.Win.Controls.Base;
using Framework.Win.Extensions;
using Framework.XPO;

namespace Framework.Win.Controls.Select
{
    /// <summary>
    /// The records of one type that meet the criteria, in a grid; a double click picks the row.
    /// </summary>
    public class xucSelect : SelectUserControl
    {
        readonly GridControl gridControl = new() { Dock = DockStyle.Fill };
        readonly GridView gridView;

        public xucSelect(Type rowType, CriteriaOperator criteria = null)
        {
            LoadedObjectType = rowType;
            Size = new Size(800, 500);
            // The view is created with the grid as its owner, made the main view and added to the
            // view collection before Setup and the data source are applied.
            gridView = new GridView(gridControl);
            gridControl.MainView = gridView;
            gridControl.ViewCollection.Add(gridView);
            Controls.Add(gridControl);

            gridView.Setup(rowType, Session, false, true);
            gridControl.DataSource = new DBItemCollection(Session, rowType, criteria);
            // The handler reacts to a double click anywhere on the view, not only on a data row.
            gridView.DoubleClick += (s, e) => SelectRow();
        }

        /// <summary>
        /// Gives null when the focused row is not a BaseDBItem.
        /// </summary>
        protected override BaseDBItem CurrentObject() => gridView.GetRow(gridView.FocusedRowHandle) as BaseDBItem;
    }
}
