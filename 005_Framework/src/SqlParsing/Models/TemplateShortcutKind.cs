/*
 * Kinds of shortcut in SQL templates, from groups and filters to paging markers.
 */
namespace Framework.SqlParsing.Models;

public enum TemplateShortcutKind
{
    Group,
    Filter,
    Value,
    RawValue,
    GlobalValue,
    Top,
    OrderBy,
    OrderByFallback,
    PagingStart,
    PagingEnd
}
