/*
 * Binds search lookup editors either to a list of persistent types or to the objects of one
 * persistent type. For objects, an XPO collection supplies rows keyed by RecordId, shown by Header
 * and sorted by Header. Transactor types get an extra EntityType column, sorted first, when the
 * loaded rows span more than one entity type.
 */
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Framework.Entities.Custom;
using Framework.Entities.Transactors;
using Framework.XPO;

namespace Framework.Win.Extensions;

public static class SearchLookUpEditExtensions
{
    public static void FillFromType(this SearchLookUpEdit lue, Type type)
    {
        // CustomDBItem selects the base persistent types; every other type gets the full
        // persistent type list.
        var personTypes = type == typeof(CustomDBItem) ? XPOHelper.GetBasePersistentTypes() : XPOHelper.GetPersistentTypes();
        lue.Properties.DisplayMember = "DisplayName";
        lue.Properties.ValueMember = "Type";
        lue.Properties.DataSource = personTypes;

        lue.Properties.View.Columns.Clear();
        lue.Properties.View.Columns.AddVisible("DisplayName");
        lue.Properties.View.OptionsView.ShowColumnHeaders = false;
    }

    public static void FillFromDBItem(this SearchLookUpEdit lue, Type type, IDBItemSession session)
    {
        // A session that is not an XPO Session reaches the overload as null.
        FillFromDBItem(lue.Properties, type, session as DevExpress.Xpo.Session);
    }
    
    public static void FillFromDBItem(this RepositoryItemSearchLookUpEdit properties, Type type, Session session)
    {
        properties.ValueMember = "RecordId";
        properties.DisplayMember = "Header";
        DevExpress.Data.Filtering.CriteriaOperator criteria = null;
        var xpc = new XPCollection(session, type, criteria);
        properties.DataSource = xpc;
        properties.View.Columns.Clear();
        xpc.DisplayableProperties = "This;RecordId;Header";

        if (type.IsSubclassOf(typeof(TransactorCore)) || type == typeof(TransactorCore))
        {
            // Counting distinct entity types enumerates the collection, which loads its objects;
            // if all share one entity type, the column is skipped.
            if (xpc.Cast<TransactorCore>().Select(t => t.EntityType).Distinct().ToList().Count > 1)
            {
                xpc.DisplayableProperties += ";EntityType";
                var typeColumn = properties.View.Columns.AddVisible("EntityType");
                typeColumn.SortIndex = 0;
                typeColumn.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
            }
        }

        var column = properties.View.Columns.AddVisible("Header");
        column.SortIndex = 1;
        column.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;

        properties.View.OptionsView.ShowColumnHeaders = false;
        properties.ShowAddNewButton = true;
    }
}
