/*
 * Holds a stored definition of a user-defined object: a base type kept by its full name, four
 * captions, a form layout and a set of extra columns kept as one JSON string. CustomColumnsList
 * turns that string into a list when read and keeps the list until the string changes. Assigning a
 * list writes it back as JSON. GetErrors checks a proposed column list and returns one message per
 * problem found. CustomDBItemColumn describes a single column and maps its ColumnType both to a
 * CLR type and to a SQL column type string, and from that string back to a ColumnType.
 */
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.Enums;
using Framework.Functions;
using Framework.XPO;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using CustomDBItemStrings = Framework.Localization.Entities.Custom.CustomDBItem;
using CustomDBItemColumnStrings = Framework.Localization.Entities.Custom.CustomDBItemColumn;

namespace Framework.Entities.Custom;

[ClassSettings(false, "SvgImages/Outlook Inspired/AddColumn.svg")]
[HelpPage("custom-objects")]
[Persistent("dbo.tblCustomDBItem")]
public class CustomDBItem : CustomBaseDBItem {
    public CustomDBItem() { }
    public CustomDBItem(Session session) : base(session) { }

    /// <summary>
    /// The key has no storage of its own: it reads and writes the inherited RecordId.
    /// </summary>
    [Key(true)]
    [MemberDesignTimeVisibility(false)]
    public int CustomDBItemId {
        get {
            return this.RecordId;
        }
        set {
            this.RecordId = value;
        }
    }

    [LocalizedDescription(nameof(BaseType), typeof(CustomDBItemStrings))]
    [NonPersistent]
    [MemberDesignTimeVisibility(false)]
    public Type BaseType {
        get {
            return this.BaseTypeName.GetTypeFromExactString();
        }
        set {
            this.BaseTypeName = value?.FullName;
        }
    }

    [LocalizedDescription(nameof(BaseTypeName), typeof(CustomDBItemStrings))]
    public string BaseTypeName {
        get {
            return this.GetPropertyValue<string>(nameof(this.BaseTypeName));
        }
        set {
            this.SetPropertyValue(nameof(this.BaseTypeName), value);
        }
    }

    [LocalizedDescription(nameof(BaseTypeTranslated), typeof(CustomDBItemStrings))]
    [PropertySettings("", null, true, true, false, false, false, 1, DevExpress.Data.ColumnSortOrder.Ascending, 0, 0, false, false, 1, false, true, false, false)]
    // Ensure this property is `non-Pesistent` and `Read-Only` in the DB ! //
    public string BaseTypeTranslated {
        get {
            var type = this.BaseType;
            if(type == null)
                return null;

            return type.GetCaption(CaptionType.Singular);
        }
    }

    [LocalizedDescription(nameof(TableName), typeof(CustomDBItemStrings))]
    [PropertySettings("", null, true, true, false, false, false, 2, DevExpress.Data.ColumnSortOrder.Ascending, 0, 0, false, false, 2, false, true, false, false)]
    public string TableName {
        get {
            return this.GetPropertyValue<string>(nameof(this.TableName));
        }
        set {
            this.SetPropertyValue(nameof(this.TableName), value);
        }
    }
    [LocalizedDescription(nameof(CaptionSingle), typeof(CustomDBItemStrings))]
    [PropertySettings(isSortIndex: 3)]
    public string CaptionSingle {
        get {
            return this.GetPropertyValue<string>(nameof(this.CaptionSingle));
        }
        set {
            this.SetPropertyValue(nameof(this.CaptionSingle), value);
        }
    }
    [LocalizedDescription(nameof(CaptionPlural), typeof(CustomDBItemStrings))]
    [PropertySettings(isSortIndex: 4)]
    public string CaptionPlural {
        get {
            return this.GetPropertyValue<string>(nameof(this.CaptionPlural));
        }
        set {
            this.SetPropertyValue(nameof(this.CaptionPlural), value);
        }
    }
    [LocalizedDescription(nameof(CaptionGenitiveSingle), typeof(CustomDBItemStrings))]
    [PropertySettings(isSortIndex: 5)]
    public string CaptionGenitiveSingle {
        get {
            return this.GetPropertyValue<string>(nameof(this.CaptionGenitiveSingle));
        }
        set {
            this.SetPropertyValue(nameof(this.CaptionGenitiveSingle), value);
        }
    }
    [LocalizedDescription(nameof(CaptionGenitivePlural), typeof(CustomDBItemStrings))]
    [PropertySettings(isSortIndex: 6)]
    public string CaptionGenitivePlural {
        get {
            return this.GetPropertyValue<string>(nameof(this.CaptionGenitivePlural));
        }
        set {
            this.SetPropertyValue(nameof(this.CaptionGenitivePlural), value);
        }
    }

    [MemberDesignTimeVisibility(false)]
    [LocalizedDescription(nameof(CustomColumns), typeof(CustomDBItemStrings))]
    public string CustomColumns {
        get {
            return this.GetPropertyValue<string>(nameof(this.CustomColumns));
        }
        set {
            this.SetPropertyValue(nameof(this.CustomColumns), value);
        }
    }
    [NonPersistent]
    [MemberDesignTimeVisibility(false)]
    [LocalizedDescription(nameof(CustomColumns), typeof(CustomDBItemStrings))]
    public List<CustomDBItemColumn> CustomColumnsList {
        get {
            // The list read is kept while the JSON string stays the same, so every reader (the
            // editor's grid and the control bound to it) holds the one list and its added rows.
            if(_customColumnsList != null && _customColumnsListJson == this.CustomColumns) return _customColumnsList;
            // The JSON is remembered before parsing, so the next read can tell whether
            // CustomColumns has changed since.
            List<CustomDBItemColumn> result = new List<CustomDBItemColumn>();
            _customColumnsListJson = this.CustomColumns;
            // A null or empty string yields an empty list, and that list is cached too, so rows
            // added to it are kept by later reads.
            if(string.IsNullOrEmpty(this.CustomColumns)) return _customColumnsList = result;

            // Each new JSON string gives a fresh list instance, and any previously handed-out list
            // is no longer returned.
            result = this.CustomColumns.DeserializeFromJson<List<CustomDBItemColumn>>();

            return _customColumnsList = result;
        }
        set {
            // List, remembered JSON and stored string are set together, so the next read finds
            // matching strings and returns this same instance.
            _customColumnsList = value;
            _customColumnsListJson = value.SerializeToJson();
            this.CustomColumns = _customColumnsListJson;
        }
    }
    /// <summary>
    /// Cache pair: the last list handed out and the JSON it was read from or written as.
    /// </summary>
    private List<CustomDBItemColumn> _customColumnsList;
    private string _customColumnsListJson;

    [LocalizedDescription(nameof(FormLayoutXml), typeof(CustomDBItemStrings))]
    public string FormLayoutXml {
        get {
            return this.GetPropertyValue<string>(nameof(this.FormLayoutXml));
        }
        set {
            this.SetPropertyValue(nameof(this.FormLayoutXml), value);
        }
    }

    /// <summary>
    /// Example: CaptionSingle "Invoice Line" on a base type whose caption is "Order" gives "Invoice
    /// Line (Order)"; with no base type the caption alone is returned.
    /// </summary>
    public override string Header {
        get {
            string result = this.CaptionSingle;
            if(!string.IsNullOrEmpty(this.BaseTypeTranslated)) {
                result += " (" + this.BaseTypeTranslated + ")";
            }

            return result;
        }
    }

    /// <summary>
    /// Goes through the CustomColumnsList setter, so the JSON, the stored column and the cache stay
    /// in step.
    /// </summary>
    public void SetCustomColumns(List<CustomDBItemColumn> customColumns) {
        this.CustomColumnsList = customColumns;
    }

    /// <summary>
    /// Localized text shown when changes to a definition only take effect after a restart.
    /// </summary>
    public static string RestartToApplyMessage => CustomDBItemStrings.RestartToApply;

    /// <summary>
    /// Validates the supplied columns as a candidate schema for this item and returns
    /// an empty list when the schema is valid.
    /// </summary>
    public List<string> GetErrors(IEnumerable<CustomDBItemColumn> customColumns) {
        // Messages are appended in order: per-column problems first, then one message per
        // duplicated name.
        var result = new List<string>();
        // Null input is treated as no columns; the sequence is materialized because it is walked
        // twice, once in the loop and once in the duplicate check.
        var columnsForValidation = customColumns?.ToList() ?? [];

        // Resolved once outside the loop; null when the item has no base type.
        var entity = this.BaseType == null ? null : this.Session.GetClassInfo(this.BaseType);
        foreach(var column in columnsForValidation) {
            // A blank name gives one message and skips every other check for that column,
            // including the duplicate check further down.
            if(string.IsNullOrWhiteSpace(column.Name)) {
                result.Add(CustomDBItemStrings.ErrorNameMissing);
                continue;
            }
            // Names must start with an ASCII letter followed by letters, digits or underscores:
            // "Total_2" passes, "2Total" and "Net Amount" fail. A failing column gets no further
            // per-column checks, but it still takes part in the duplicate check.
            if(!Regex.IsMatch(column.Name, @"^[A-Za-z][A-Za-z0-9_]*$")) {
                result.Add(string.Format(CustomDBItemStrings.ErrorNameInvalid, column.Name));
                continue;
            }

            // This check does not stop the loop, so the same column can also be reported for a
            // name clash.
            if(column.ColumnType == CustomColumnType.DBItem && column.DBItemType == null) {
                result.Add(string.Format(CustomDBItemStrings.ErrorDBItemTypeMissing, column.Name));
            }

            // The lookup member names of a reference column count as taken names as well.
            var identifiers = new List<string>{ column.Name };
            if(column.ColumnType == CustomColumnType.DBItem) {
                var (lookupMemberName, lookupObjectName) = CustomDBItemHelper.LookupMemberNames(column);
                identifiers.AddRange([lookupMemberName, lookupObjectName]);
            }

            // The clash check only runs when the item has a base type; any one of the collected
            // names matching a member is enough for a message.
            if(entity != null && identifiers.Any(name => IsEntityMember(entity, name))) {
                result.Add(string.Format(CustomDBItemStrings.ErrorNameTaken, column.Name, this.BaseTypeTranslated));
            }
        }

        // Duplicates are found without regard to case, so "Amount" and "amount" give a single
        // message, named after the first spelling met.
        result.AddRange(columnsForValidation
            .Where(c => !string.IsNullOrWhiteSpace(c.Name))
            .GroupBy(c => c.Name, StringComparer.OrdinalIgnoreCase)
            .Where(g => g.Count() > 1)
            .Select(g => string.Format(CustomDBItemStrings.ErrorNameDuplicate, g.Key)));

        return result;
    }

    /// <summary>
    /// Matches the name without regard to case. Members of the two custom member types are skipped,
    /// so only the entity's own members count as taken.
    /// </summary>
    static bool IsEntityMember(DevExpress.Xpo.Metadata.XPClassInfo entity, string name)
        => entity.Members.Cast<DevExpress.Xpo.Metadata.XPMemberInfo>()
            .Any(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase)
                && m is not CustomDBItemExtensionMember
                && m is not CustomDBItemMember);
}

/// <summary>
/// One extra column of a definition; a list of these is what gets serialized into
/// CustomDBItem.CustomColumns.
/// </summary>
public class CustomDBItemColumn {
    [LocalizedDescription(nameof(Name), typeof(CustomDBItemColumnStrings))]
    [PropertySettings(isSortIndex: 1)]
    public string Name { get; set; }

    [LocalizedDescription(nameof(DisplayText), typeof(CustomDBItemColumnStrings))]
    [PropertySettings(isSortIndex: 2)]
    public string DisplayText { get; set; }

    [PropertySettings(isSortIndex: 3)]
    public CustomColumnType ColumnType { get; set; }

    /// <summary>
    /// Both JSON serializers skip the Type object itself; it is carried through JSON by
    /// DBItemTypeString.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    [LocalizedDescription(nameof(DBItemType), typeof(CustomDBItemColumnStrings))]
    [PropertySettings(isSortIndex: 4)]
    public Type DBItemType { get; set; }

    /// <summary>
    /// Round-trips DBItemType through its full name; reading gives null when no type is set.
    /// </summary>
    public string DBItemTypeString {
        get {
            return this.DBItemType?.FullName;
        }
        set {
            this.DBItemType = value.GetTypeFromExactString();
        }
    }

    [LocalizedDescription(nameof(DBItemTypeTranslated), typeof(CustomDBItemColumnStrings))]
    // Ensure this property is `non-Pesistent` and `Read-Only` in the DB ! //
    public string DBItemTypeTranslated {
        get {
            var type = this.DBItemType;
            if(type == null)
                return null;

            return type.GetCaption(CaptionType.Singular);
        }
    }

    /// <summary>
    /// Only System.Text.Json is given a converter here.
    /// </summary>
    [LocalizedDescription(nameof(Criteria), typeof(CustomDBItemColumnStrings))]
    [PropertySettings(isSortIndex: 5)]
    [System.Text.Json.Serialization.JsonConverter(typeof(CriteriaOperatorJsonConverter))]
    public DevExpress.Data.Filtering.CriteriaOperator Criteria { get; set; }

    [LocalizedDescription(nameof(AllowNulls), typeof(CustomDBItemColumnStrings))]
    [PropertySettings(isSortIndex: 6)]
    public bool AllowNulls { get; set; }

    [LocalizedDescription(nameof(DefaultValue), typeof(CustomDBItemColumnStrings))]
    [PropertySettings(isSortIndex: 7)]
    public string DefaultValue { get; set; }

    [LocalizedDescription(nameof(VisibilityCriteria), typeof(CustomDBItemColumnStrings))]
    [PropertySettings(isSortIndex: 8)]
    public string VisibilityCriteria { get; set; }

    [LocalizedDescription(nameof(VisibilityIndex), typeof(CustomDBItemColumnStrings))]
    [PropertySettings(isSortIndex: 9)]
    public int VisibilityIndex { get; set; }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public Type Type {
        get {
            Type result = null;
            switch(this.ColumnType) {
                case CustomColumnType.Boolean:
                    result = typeof(bool);
                    break;
                case CustomColumnType.DateTime:
                    result = typeof(DateTime);
                    break;
                case CustomColumnType.Decimal:
                    result = typeof(decimal);
                    break;
                case CustomColumnType.Integer:
                    result = typeof(int);
                    break;
                case CustomColumnType.TextMax:
                    result = typeof(string);
                    break;
                case CustomColumnType.TextSmall:
                    result = typeof(string);
                    break;
                case CustomColumnType.DBItem:
                    result = this.DBItemType;
                    break;
            }

            return result;
        }
    }
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string DBType {
        get {
            string result = string.Empty;
            switch(this.ColumnType) {
                case CustomColumnType.Boolean:
                    result = "bit";
                    break;
                case CustomColumnType.DateTime:
                    result = "DateTime";
                    break;
                case CustomColumnType.Decimal:
                    result = "decimal(18,8)";
                    break;
                case CustomColumnType.Integer:
                    result = "int";
                    break;
                case CustomColumnType.TextMax:
                    result = "nvarchar(max)";
                    break;
                case CustomColumnType.TextSmall:
                    result = "nvarchar(200)";
                    break;
                case CustomColumnType.DBItem:
                    // Reference columns are stored in an int column, the same SQL type as Integer.
                    result = "int";
                    break;
            }

            return result;
        }
        set {
            // The reverse mapping is exact and case-sensitive. "int" always becomes Integer, so a
            // DBItem column cannot be recovered from this string. "nvarchar(100)" is also read as
            // TextSmall, and any other string leaves ColumnType unchanged.
            switch(value) {
                case "bit":
                    this.ColumnType = CustomColumnType.Boolean;
                    break;
                case "DateTime":
                    this.ColumnType = CustomColumnType.DateTime;
                    break;
                case "decimal(18,8)":
                    this.ColumnType = CustomColumnType.Decimal;
                    break;
                case "int":
                    this.ColumnType = CustomColumnType.Integer;
                    break;
                case "nvarchar(max)":
                    this.ColumnType = CustomColumnType.TextMax;
                    break;
                case "nvarchar(100)":
                case "nvarchar(200)":
                    this.ColumnType = CustomColumnType.TextSmall;
                    break;
            }
        }
    }
}
