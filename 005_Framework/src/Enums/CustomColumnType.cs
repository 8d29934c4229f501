/*
 * Enumerates the data types a custom column can take, from numbers and text through DateTime to
 * DBItem, each with a localized caption key.
 */
using Framework.Attributes;

namespace Framework.Enums;

[LocalizedDescription("CustomColumnType", typeof(Framework.Localization.Enums))]
public enum CustomColumnType
{
    /// <summary>
    /// Values are implicit, from Integer 0 through DBItem 6, so inserting or reordering members
    /// changes any stored numbers.
    /// </summary>
    [LocalizedDescription("CustomColumnType_Integer", typeof(Framework.Localization.Enums))]
    Integer,
    [LocalizedDescription("CustomColumnType_Decimal", typeof(Framework.Localization.Enums))]
    Decimal,
    [LocalizedDescription("CustomColumnType_TextSmall", typeof(Framework.Localization.Enums))]
    TextSmall,
    [LocalizedDescription("CustomColumnType_TextMax", typeof(Framework.Localization.Enums))]
    TextMax,
    [LocalizedDescription("CustomColumnType_Boolean", typeof(Framework.Localization.Enums))]
    Boolean,
    [LocalizedDescription("CustomColumnType_DateTime", typeof(Framework.Localization.Enums))]
    DateTime,
    [LocalizedDescription("CustomColumnType_DBItem", typeof(Framework.Localization.Enums))]
    DBItem
}
