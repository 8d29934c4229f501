using DevExpress.Data.Filtering;

namespace Framework.Entities.Filters;

/// <summary>
/// A filter shown in a list's filter panel: a built-in one (BaseFilterItem) or one a user saved (UserFilterItem).
/// </summary>
public interface IFilterItem
{
    string Caption { get; }

    CriteriaOperator Criteria { get; }

    string LayoutXml { get; }
}
