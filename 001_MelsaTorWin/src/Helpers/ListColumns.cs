/*
 * Shows only the named grid columns, in the given order, sorting by the first one, and reapplies
 * this each time the editor raises ViewSetUp.
 */
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Framework.Win.Controls.Editor;
using System;
using System.Windows.Forms;

namespace MelsaTor.Win.Helpers {
  public static class ListColumns {
    public static void Show(CollectionEditUserControl list, DevExpress.Data.ColumnSortOrder firstOrder, params string[] properties)
      => Show(list, firstOrder, () => properties);
    public static Action Show(CollectionEditUserControl list, DevExpress.Data.ColumnSortOrder firstOrder, Func<string[]> properties) {
      void layout(bool sort) {
        var view  = list.GridView;
        var names = properties();
        view.BeginSort();
        try {
          if (sort) view.ClearSorting();
          foreach (GridColumn column in view.Columns) {
            // Columns named with a col prefix match on the rest of the name, so colTitle matches
            // Title; others match FieldName.
            var position = Array.IndexOf(names, column.Name.StartsWith("col") ? column.Name[3..] : column.FieldName);
            column.Visible = position >= 0;
            if (position >= 0) column.VisibleIndex = position;
            if (sort && position == 0) column.SortOrder = firstOrder;
          }
        }
        finally { view.EndSort(); }
      }
      layout(true);
      list.ViewSetUp += (s, e) => layout(true);
      // The returned action re-lays out columns from a fresh names list, keeping the current sort.
      return () => layout(false);
    }
  }
}
