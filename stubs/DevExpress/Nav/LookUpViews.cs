// Stand-in for the grid and tree parts of DevExpress grid, search and tree-list lookup editors: the popup view whose visible columns the popup list shows.
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemGridLookUpEditBase
    {
        ColumnView popupView;
        public ColumnView PopupView { get => popupView ??= new GridView(); set => popupView = value; }
        protected internal override List<(string caption, string field, int width, FormatInfo format)> PopupColumnsCore()
            => popupView == null ? base.PopupColumnsCore() : popupView.VisibleColumns.Select(c => (c.GetCaption(), c.FieldName, c.Width, c.DisplayFormat)).ToList();
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is RepositoryItemGridLookUpEditBase g) popupView = g.popupView;
        }
    }

    public partial class RepositoryItemGridLookUpEdit
    {
        public GridView View { get => (GridView)PopupView; set => PopupView = value; }
    }

    public partial class RepositoryItemSearchLookUpEdit
    {
        public GridView View { get => (GridView)PopupView; set => PopupView = value; }
    }

    public partial class RepositoryItemTreeListLookUpEdit
    {
        TreeList treeList;
        public TreeList TreeList { get => treeList ??= new TreeList(); set => treeList = value; }
        protected internal override List<(string caption, string field, int width, FormatInfo format)> PopupColumnsCore()
            => treeList == null ? base.PopupColumnsCore() : treeList.Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).Select(c => (c.GetCaption(), c.FieldName, c.Width, c.Format)).ToList();
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is RepositoryItemTreeListLookUpEdit t) treeList = t.treeList;
        }
    }
}
