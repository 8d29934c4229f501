/*
 * Extension helpers that read XPO class metadata and reflection data, build display captions, read
 * enum attributes, pull typed values out of DataRows during import, and split lists into chunks.
 * Caption lookups chain into each other: a member caption goes through GetPropertyCaption, which
 * falls back on type, enum and reference captions, and the reference lookup ends in the
 * PropertyInfo caption. Captions come from a resource set whose base name is built from the type's
 * namespace with ".Localization" inserted after the assembly name. Captions for custom tables come
 * instead from CustomDBItem records, read through a new session on each call. Two process-wide
 * concurrent caches hold resource managers and reference-property lookups.
 */
using DevExpress.Utils.Svg;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using Framework.Attributes;
using Framework.Entities.Custom;
using Framework.Entities.Legacy;
using Framework.Entities.Users;
using Framework.Enums;
using Framework.Functions;
using Framework.Import;
using Framework.XPO;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace Framework;

public static class Extensions
{
    /// <summary>
    /// Runs the action at once on each item, in source order.
    /// </summary>
    public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
    {
        foreach (var item in source) action(item);
    }

    /// <summary>
    /// The counter captured by the key selector numbers items as GroupBy reads them, so with
    /// chunkSize 3 the items 0–2 get key 0 and 3–5 get key 1. A chunkSize of zero throws
    /// DivideByZeroException.
    /// </summary>
    public static List<List<T>> Slice<T>(this List<T> source, int chunkSize)
    {
        var i = 0;
        return source.GroupBy(s => i++ / chunkSize).Select(g => g.ToList()).ToList();
    }

    /// <summary>
    /// Gives the same chunks as Slice but takes the index from Select. For 7 items and chunkSize 3
    /// it gives lists of 3, 3 and 1 items.
    /// </summary>
    public static List<List<T>> ChunkBy<T>(this List<T> source, int chunkSize)
    {
        return source.Select((x, i) => new { Index = i, Value = x }).GroupBy(x => x.Index / chunkSize).Select(x => x.Select(v => v.Value).ToList()).ToList();
    }

    public static List<XPClassInfo> GetSubClasses(this XPClassInfo classInfo)
    {
        var rtn = new List<XPClassInfo>();

        // IsSubclassOf already covers indirect descendants, so the recursive call adds them a
        // second time. Repeated entries are dropped before returning, keeping the first occurrence.
        classInfo.Dictionary.Classes.Cast<XPClassInfo>().Where(c => c.ClassType.IsSubclassOf(classInfo.ClassType)).ToList().ForEach(subClass =>
        {
            rtn.AddRange(subClass.GetSubClasses());
            rtn.Add(subClass);
        });

        return rtn.Distinct().ToList();
    }

    /// <summary>
    /// Strings, decimals, DateTime, primitives and enums count as base types. A generic type is
    /// judged only by its first type argument, so Nullable&lt;DateTime&gt; and List&lt;string&gt;
    /// both return true.
    /// </summary>
    public static bool IsBaseType(this Type propertyType)
    {
        var baseType = propertyType.IsPrimitive || propertyType == typeof(string) || propertyType == typeof(decimal) || propertyType == typeof(int) || propertyType == typeof(long) || propertyType == typeof(float) || propertyType == typeof(short) || propertyType == typeof(DateTime);
        if (propertyType.IsEnum)
            baseType = true;
        else if (propertyType.IsGenericType)
            baseType = propertyType.GetGenericArguments().FirstOrDefault().IsBaseType();
        return baseType;
    }

    public static List<XPMemberInfo> GetGridProperties(this Type objectType, IDBItemSession session)
    {
        // Types outside BaseDBItem get an empty list and no metadata lookup.
        if (!objectType.IsSubclassOf(typeof(BaseDBItem)))
            return [];
        // Only members carrying PropertySettingsAttribute are kept, sorted by its VisibleIndex.
        return session.GetClassInfo(objectType).Members.Cast<XPMemberInfo>().Where(p => p.FindAttributeInfo(typeof(PropertySettingsAttribute)) != null).OrderBy(p => (p.FindAttributeInfo(typeof(PropertySettingsAttribute)) as PropertySettingsAttribute).VisibleIndex).ToList();
    }

    public static XPMemberInfo? GetPeriodProperty(this Type? objectType, IDBItemSession session)
    {
        if (objectType == null) return null;
        // Returns the first member whose PropertySettingsAttribute has IsPeriodDate set, or null
        // if no member has one.
        return session.GetClassInfo(objectType).Members.Cast<XPMemberInfo>().FirstOrDefault(p => p.FindAttributeInfo(typeof(PropertySettingsAttribute)) != null && (p.FindAttributeInfo(typeof(PropertySettingsAttribute)) as PropertySettingsAttribute)!.IsPeriodDate);
    }

    public static string GetCaption(this Type type, CaptionType captionType = CaptionType.Singular)
    {
        // A null type returns null. These two types skip localization and return their plain name.
        if (type == null || type == typeof(UserLayout) || type == typeof(LegacyImportKey)) return type?.Name;
        
        if (type.IsSubclassOf(typeof(XPBaseCollection)))
            type = type.GenericTypeArguments.FirstOrDefault();

        // Custom tables take their caption from the CustomDBItem record whose TableName equals the
        // type name. If no record matches, the type name is used.
        if (type.IsSubclassOf(typeof(CustomBaseDBItem)) && type != typeof(CustomDBItem))
        {
            var session = XPOHelper.CreateSession();
            var criteria = DevExpress.Data.Filtering.CriteriaOperator.Parse("TableName = ?", type.Name);
            var cDBI = session.FindObject<CustomDBItem>(criteria);
            switch (captionType)
            {
                case CaptionType.Singular: return cDBI?.CaptionSingle ?? type.Name;
                case CaptionType.Plural: return cDBI?.CaptionPlural ?? type.Name;
                case CaptionType.GenitiveSingular: return cDBI?.CaptionGenitiveSingle ?? type.Name;
                case CaptionType.GenitivePlural: return cDBI?.CaptionGenitivePlural ?? type.Name;
            }
        }

        var assemblyName = type.Assembly.GetName().Name;
        // This assembly keeps its resources under the "MelsaTor.Win" prefix, so the swap uses that
        // name.
        if (assemblyName == "MelsaTor") assemblyName = "MelsaTor.Win";
        // Example: namespace "App.Entities", assembly "App" and type "Order" give the base name
        // "App.Localization.Entities.Order". The entry read is "CaptionType_Singular" or another
        // CaptionType name.
        var resourceManager = GetResourceManager(type.Namespace.Replace(assemblyName, assemblyName + ".Localization") + "." + type.Name, Assembly.GetAssembly(type));
        var rtn = string.Empty;
        // Errors such as a missing resource set are swallowed, and the type name is returned
        // instead.
        try
        {
            rtn = resourceManager.GetString("CaptionType_" + captionType.ToString());
        }
        catch (Exception)
        {
            //ignored
        }

        if (string.IsNullOrEmpty(rtn))
            rtn = type.Name;
        return rtn;
    }

    /// <summary>
    /// Keyed by type and property name. A lookup that finds nothing also stores null, so a failed
    /// search is not repeated.
    /// </summary>
    private static readonly ConcurrentDictionary<(Type type, string name), PropertyInfo> _references = new();

    public static PropertyInfo GetReferenceOf(this Type type, string propertyName)
    {
        if (type == null || string.IsNullOrEmpty(propertyName))
            return null;

        // Finds another property that references a BaseDBItem type and whose
        // PropertySettingsAttribute names the given property as its IdFieldName or NameFieldName.
        // For example, a "CustomerId" field returns the reference property that declares it as its
        // id field.
        return _references.GetOrAdd((type, propertyName), key =>
            key.type
                .GetProperties()
                .FirstOrDefault(p =>
                    p.Name != key.name && p.PropertyType.GetActualType().IsSubclassOf(typeof(BaseDBItem)) &&
                    p.GetCustomAttribute<PropertySettingsAttribute>(true) is { } attrib &&
                    (attrib.IdFieldName == key.name || attrib.NameFieldName == key.name)
                )
        );
    }

    static readonly System.Collections.Concurrent.ConcurrentDictionary<string, ResourceManager> _resourceManagers = new System.Collections.Concurrent.ConcurrentDictionary<string, ResourceManager>();
    /// <summary>
    /// The key joins the assembly full name with the base name, so the same base name in two
    /// assemblies gets two separate managers.
    /// </summary>
    static ResourceManager GetResourceManager(string baseName, Assembly assembly) => _resourceManagers.GetOrAdd($"{assembly.FullName}|{baseName}", _ => new ResourceManager(baseName, assembly));

    public static string GetPropertyCaption(this Type type, XPMemberInfo propertyInfo)
    {
        var rtn = string.Empty;
        // The original type is kept because the resource branch replaces type with the member's
        // owner class, while the reference lookup must still use the type that was asked for.
        var typeOriginal = type;

        if (type.IsSubclassOf(typeof(CustomBaseDBItem)) && type != typeof(CustomDBItem))
        {
            var session = XPOHelper.CreateSession();
            var ci = session.GetClassInfo(type);
            // Custom tables are matched by the mapped table name from class info, not by the type
            // name as in GetCaption.
            var criteria = DevExpress.Data.Filtering.CriteriaOperator.Parse("TableName = ?", ci.TableName);
            var cDBI = session.FindObject<CustomDBItem>(criteria);
            rtn = cDBI?.CustomColumnsList.FirstOrDefault(c => c.Name == propertyInfo.Name)?.DisplayText ?? propertyInfo.Name;
        }
        else if (type.GetProperty(propertyInfo.Name) == null)
        {
            var session = XPOHelper.CreateSession();
            var criteria = DevExpress.Data.Filtering.CriteriaOperator.Parse("BaseTypeName = ?", type.FullName);
            var cDBI = session.FindObject<CustomDBItem>(criteria);
            rtn = cDBI?.CustomColumnsList.FirstOrDefault(c => c.Name == propertyInfo.Name)?.DisplayText ?? propertyInfo.Name;
        }
        else
        {
            var propType = propertyInfo.MemberType.GetActualType();
            var indexerProp = type.GetProperty(propertyInfo.Name);
            var localizedAttrib = indexerProp?.GetCustomAttribute<LocalizedDescriptionAttribute>();
            var localizedValue = localizedAttrib?.Description;
            // A LocalizedDescription overrides the caption only for enum, reference and collection
            // members. Plain value members ignore it and use resources.
            if (!string.IsNullOrEmpty(localizedValue) && (propType.IsEnum || propType.IsSubclassOf(typeof(BaseDBItem)) || propType.IsSubclassOf(typeof(XPBaseCollection))))
            {
                rtn = localizedValue;
            }
            else if (propType.IsEnum)
                rtn = propType.GetEnumCaption();
            else if (propType.IsSubclassOf(typeof(BaseDBItem)))
                rtn = propType.GetCaption(CaptionType.Singular);
            else if (propType.IsSubclassOf(typeof(XPBaseCollection)))
            {
                rtn = propType.GetGenericArguments().FirstOrDefault().GetCaption(CaptionType.Plural);
            }
            else
            {
                // Resources are read from the class that declares the member, which may be a base
                // class of the requested type.
                type = propertyInfo.Owner.ClassType;
                var assemblyName = type.Assembly.GetName().Name;
                var resourceManager = GetResourceManager(type.Namespace.Replace(assemblyName, assemblyName + ".Localization") + "." + type.Name, Assembly.GetAssembly(type));
                try
                {
                    rtn = resourceManager.GetString(propertyInfo.Name);
                }
                catch
                {
                    //ignored
                }

                if (string.IsNullOrEmpty(rtn))
                {
                    // If no resource entry exists, an id or name field takes the caption of the
                    // reference property that points to it.
                    var propId = typeOriginal.GetReferenceOf(propertyInfo.Name);
                    rtn = propId?.GetCaption();
                }

                if (string.IsNullOrEmpty(rtn))
                {
                    // The last resort is the property name.
                    rtn = propertyInfo.Name;
                }
            }
        }

        return rtn;
    }

    public static string GetEnumCaption(this Type type)
    {
        var assemblyName = type.Assembly.GetName().Name;

        // Enum captions use only the namespace as base name, with the enum type name as the entry
        // key.
        var resourceManager = GetResourceManager((type.Namespace.Replace(assemblyName, assemblyName + ".Localization") ?? ""), Assembly.GetAssembly(type));
        var rtn = string.Empty;
        try
        {
            rtn = resourceManager.GetString(type.Name ?? "");
        }
        catch
        {
            //ignored
        }

        if (string.IsNullOrEmpty(rtn))
            rtn = type.Name;
        return rtn;
    }

    public static string GetDBItemPropertyCaption(this Type type, string propertyName)
    {
        return type.GetProperty(propertyName).GetCaption();
    }

    public static ClassSettingsAttribute GetClassSettings(this Type type)
    {
        return type.GetCustomAttribute<ClassSettingsAttribute>();
    }

    public static TAttribute GetAttribute<TAttribute>(this Type type) where TAttribute : Attribute
    {
        return type.GetCustomAttribute<TAttribute>();
    }

    public static string GetNameWithoutGenericArity(this System.Type t)
    {
        string name = t.Name;
        int index = name.IndexOf('`');
        // "List`1" becomes "List". Names without a backtick are returned unchanged.
        return index == -1 ? name : name.Substring(0, index);
    }

    public static string RemoveBrackets(this string input)
    {
        // Null and empty input both return an empty string rather than null.
        if (string.IsNullOrEmpty(input))
            return string.Empty;

        return input.Replace("[", "").Replace("]", "");
    }

    public static string GetDescription(this Enum enumValue)
    {
        if (enumValue == null) return string.Empty;

        var fieldInfo = enumValue.GetType().GetField(enumValue.ToString());
        // Combined flag values and undefined values have no matching field, so their ToString text
        // is returned.
        if (fieldInfo is null) return enumValue.ToString();

        var attribs = fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];
        if (attribs != null && attribs.Length > 0)
        {
            return attribs[0].Description;
        }
        return enumValue.ToString();
    }

    public static SvgImage GetSVGImage(this Enum enumValue)
    {
        // Uses the first EnumPropertiesAttribute on the value's field. Returns null when the field
        // has none.
        var attribs = enumValue.GetType().GetField(enumValue.ToString()).GetCustomAttributes(typeof(EnumPropertiesAttribute), false) as EnumPropertiesAttribute[];
        if (attribs != null && attribs.Length > 0)
        {
            return ImageFunctions.GetDevExpressSVGImage(attribs[0].SvgImage);
        }

        return null;
    }

    /// <summary>
    /// The receiver value is not used: this lazily yields every value of T, which must be an enum
    /// type for the cast to succeed.
    /// </summary>
    public static IEnumerable<T> GetAllItems<T>(this Enum value)
    {
        var values = Enum.GetValues(typeof(T));

        foreach (var val in values)
        {
            yield return (T)val;
        }
    }

    public static string GetEnumItemCaption(this Enum @enum)
    {
        var type = @enum.GetType();
        var assemblyName = type.Assembly.GetName().Name;

        var resourceManager = GetResourceManager((type.Namespace.Replace(assemblyName, assemblyName + ".Localization") ?? ""), Assembly.GetAssembly(type));
        var rtn = string.Empty;
        try
        {
            // The entry key joins the type and value names, for example "Status_Active".
            rtn = resourceManager.GetString($"{type.Name}_{@enum}");
        }
        catch
        {
            //ignored
        }

        if (string.IsNullOrEmpty(rtn))
            rtn = @enum.ToString();
        return rtn;
    }

    public static TAttribute GetAttribute<TAttribute>(this Enum enumValue) where TAttribute : System.Attribute
    {
        // An undefined value has no member, and First throws InvalidOperationException.
        return enumValue.GetType()
            .GetMember(enumValue.ToString())
            .First()
            .GetCustomAttribute<TAttribute>();
    }

    public static T GetValue<T>(this DataRow row, int colIndex)
    {
        var value = default(T);
        // Null and DBNull both return default(T), so an empty cell reads as 0 for numbers.
        if (row[colIndex] == null || row[colIndex] == DBNull.Value)
            return value;
        value = (T)Convert.ChangeType(row[colIndex], typeof(T));
        return value;
    }

    public static T GetImportField<T>(this DataRow row, string fieldName, List<FieldMatch> fieldMatches)
    {
        object value;
        // The import field is found through the FieldMatch whose member name equals fieldName. Its
        // uploaded column name is the cell read. With no match the result is default.
        var columnName = fieldMatches.FirstOrDefault(fm => fm.MemberInfo.Name == fieldName)?.UploadedColumn;
        value = columnName == null ? null : row[columnName];
        if (value == DBNull.Value) value = null;

        if (value == null) return default;

        // For a nullable target such as int?, the value is converted to int, so a cell "42"
        // returns 42.
        var genericType = typeof(T).GenericTypeArguments.FirstOrDefault() ?? typeof(T);
        return (T)Convert.ChangeType(value, genericType);
    }

    public static string GetImportFieldName(this DataRow row, string fieldName, List<FieldMatch> fieldMatches)
    {
        // A FieldMatch for fieldName must exist, because the result of FirstOrDefault is
        // dereferenced directly.
        return fieldMatches.FirstOrDefault(fm => fm.MemberInfo.Name == fieldName).UploadedColumn;
    }

    public static bool ColumnExists(this DataRow row, string fieldName)
    {
        // Column names are compared with ordinal equality, so case matters.
        return row.Table.Columns.Cast<DataColumn>().FirstOrDefault(c => c.ColumnName == fieldName) !=
               null;
    }

    public static string GetCaption(this XPMemberInfo memberInfo)
    {
        // Delegates to GetPropertyCaption with the class that owns the member.
        return memberInfo.Owner.ClassType.GetPropertyCaption(memberInfo);
    }

    public static string GetCaption(this PropertyInfo propertyInfo)
    {
        var propertyType = propertyInfo.PropertyType.GetActualType();
        var localeStringAttribute = propertyInfo.GetCustomAttribute<LocalizedDescriptionAttribute>();
        // Unlike GetPropertyCaption, a non-empty LocalizedDescription wins here for every property
        // type.
        if (!string.IsNullOrEmpty(localeStringAttribute?.Description))
            return localeStringAttribute.Description;

        if (propertyType.IsSubclassOf(typeof(BaseDBItem)))
            return propertyType.GetCaption(CaptionType.Singular);

        if (propertyType.IsSubclassOf(typeof(XPBaseCollection)))
            return propertyType.GetCaption(CaptionType.Plural);

        if (propertyType.IsEnum)
            return propertyType.GetEnumCaption();

        // ReflectedType is preferred so the reference search runs on the type the property was
        // read from.
        var idProperty = (propertyInfo.ReflectedType ?? propertyInfo.DeclaringType).GetReferenceOf(propertyInfo.Name);
        if (idProperty != null)
            return idProperty.GetCaption();

        if (localeStringAttribute == null)
        {
            // With no localized description and no other source, an attached debugger stops here
            // before the property name is returned.
            if (Debugger.IsAttached)
                Debugger.Break();
            return propertyInfo.Name;
        }

        // Reached only when the attribute exists but its description is empty.
        return localeStringAttribute.Description;
    }

    public static void AddRange<TKey, TValue>(this System.Collections.Generic.Dictionary<TKey, TValue> dictionary, System.Collections.Generic.Dictionary<TKey, TValue> dictionaryToAdd)
    {
        // The source pairs are copied first, so passing the same dictionary twice does not change
        // it while it is being enumerated. Keys already present are overwritten by the incoming
        // values.
        dictionaryToAdd.ToList().ForEach(i =>
        {
            if (dictionary.ContainsKey(i.Key))
                dictionary[i.Key] = i.Value;
            else
                dictionary.Add(i.Key, i.Value);
        });
    }

    public static TAttribute GetAttribute<TAttribute>(this MemberInfo member) where TAttribute : Attribute
    {
        return member.GetCustomAttribute<TAttribute>();
    }
}
