/*
 * Fills a tree lookup editor with the objects of one persistent type, arranged as a tree by
 * linking each row's ParentId to another row's RecordId, storing RecordId and showing Header in
 * the edit box. The dropdown lists Name sorted ascending. A sorted EntityType column comes first
 * when loaded transactors span more than one entity type. The dropdown starts collapsed.
 */
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using Framework.Entities.Transactors;
using Framework.XPO;

namespace Framework.Win.Extensions;

public static class TreeListLookUpEditExtensions
{
    public static void FillFromDBItem(this TreeListLookUpEdit lue, Type type, IDBItemSession session)
    {
        lue.Properties.ValueMember = "RecordId";
        lue.Properties.DisplayMember = "Header";
        lue.Properties.KeyMember = "RecordId";
        DevExpress.Data.Filtering.CriteriaOperator criteria = null;
        var xpc = new XPCollection(session as DevExpress.Xpo.Session, type, criteria);
        lue.Properties.DataSource = xpc;

        lue.Properties.TreeList.ParentFieldName = "ParentId";
        lue.Properties.TreeList.KeyFieldName = "RecordId";

        lue.Properties.TreeList.Columns.Clear();

        // The tree's key and parent fields, RecordId and ParentId, are included here along with
        // Name and Header.
        xpc.DisplayableProperties = "This;RecordId;ParentId;Header;Name";

        if (type.IsSubclassOf(typeof(TransactorCore)) || type == typeof(TransactorCore))
        {
            if (xpc.Cast<TransactorCore>().Select(t => t.EntityType).Distinct().ToList().Count > 1)
            {
                xpc.DisplayableProperties += ";EntityType";
                var typeColumn = lue.Properties.TreeList.Columns.AddVisible("EntityType");
                typeColumn.SortIndex = 0;
                typeColumn.SortOrder = System.Windows.Forms.SortOrder.Ascending;
            }
        }

        var column = lue.Properties.TreeList.Columns.AddVisible("Name");
        column.SortIndex = 1;
        column.SortOrder = System.Windows.Forms.SortOrder.Ascending;

        lue.Properties.TreeList.CollapseAll();
    }
}
