/*
 * Builds a tree of column descriptors for the expression editor from an XPO persistent class, a
 * plain CLR type read by reflection, or a list of DataColumns. It also translates bracketed column
 * references in expression strings between field names and display names. Every constructor first
 * creates an XPO session, which is used only to look up class metadata. The fill methods then
 * build the top-level list and expand reference and list members into child trees down to a fixed
 * depth. Names and descriptions pass through a per-instance string pool, and Dispose clears the
 * tree and the pool and releases the session.
 */
using DevExpress.Data.Controls.ExpressionEditor;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using Framework.Win.Controls;
using Framework.XPO;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;

namespace Framework.Win.Controls.Editor.ExpressionEditor
{
    /// <summary>
    /// Implements IList by delegating to an inner list; the IList members work only on top-level
    /// entries, while nested columns live in each entry's Children.
    /// </summary>
    public class CustomColumnInfoCollection : IList<CustomColumnInfo>, IDisposable
    {
        /// <summary>
        /// Created by every constructor through the parameterless one, read only by GetClassInfo,
        /// and torn down in Dispose.
        /// </summary>
        private DBItemSession session { get; set; }




        /// <summary>
        /// Null after the parameterless or DataColumn constructors, since only the type-based
        /// constructor sets it.
        /// </summary>
        public Type DatasourceType
        {
            get
            {
                return _datasourceType;
            }
        }

        /// <summary>
        /// Null when the datasource type does not derive from BaseDBItem or no session exists,
        /// which sends FillList into its reflection branch.
        /// </summary>
        public XPClassInfo DatasourceClassInfo
        {
            get
            {
                return _datasourceClassinfo;
            }
        }

        private Type _datasourceType;

       
        private XPClassInfo _datasourceClassinfo;
        /// <summary>
        /// Category given to every column of the XPO branch and to every RecordId entry.
        /// </summary>
        internal const string DefaultCategoryName = "Columns";
        private List<CustomColumnInfo> _list = new List<CustomColumnInfo>();
        /// <summary>
        /// Pool behind StringIntern; the arguments are the concurrency level and initial capacity.
        /// Clear empties it.
        /// </summary>
        private readonly ConcurrentDictionary<string, string> _strings = new ConcurrentDictionary<string, string>(5, 50000);
        public CustomColumnInfoCollection()
        {
            session = XPOHelper.CreateSession();
        }
        /// <summary>
        /// The class info must be resolved before FillList, which chooses its branch from it.
        /// </summary>
        public CustomColumnInfoCollection(Type datasourceType, bool includeNonPersistent) : this()
        {

            _datasourceType = datasourceType;
            _datasourceClassinfo = GetClassInfo(datasourceType);
            FillList(includeNonPersistent);
        }
        /// <summary>
        /// One flat entry per column, with the column name used as both name and field name and no
        /// children.
        /// </summary>
        public CustomColumnInfoCollection(List<DataColumn> dataColumns) : this()
        {
            FillDataColumnList(dataColumns);
        }

        /// <summary>
        /// The handler calls this before editing so the editor shows names, and calls the reverse
        /// below to turn the edited text back into field names.
        /// </summary>
        public string ParseExpressionConvertFieldNameToName(string expression)
        {
            return ParseExpression(expression, NameConversionType.FieldNameToName);
        }

        public string ParseExpressionConvertNameToFieldName(string expression)
        {
            return ParseExpression(expression, NameConversionType.NameToFieldName);
        }

        /// <summary>
        /// Walks the pieces produced by splitting on brackets. Delimiters are copied as they are,
        /// and only the first text piece after an opening bracket is replaced with the matching
        /// column's other name. Unmatched text and anything outside brackets is copied verbatim. If
        /// the splitter yields "[", "A", "]", " + 1", only "A" is looked up and " + 1" stays as it
        /// is. Null or empty input comes back unchanged.
        /// </summary>
        private string ParseExpression(string expression, NameConversionType nameConversionType)
        {
            if (string.IsNullOrEmpty(expression))
            {
                return expression;
            }

            string conversion = string.Empty;
            var splitted = Framework.Functions.StringFunctions.SplitAndKeepDelimiters(expression, ['[', ']']);

            bool found = false;
            foreach (string s in splitted)
            {
                if (s == "[")
                {
                    found = true;
                    conversion += s;
                }
                else if (s == "]")
                {
                    found = false;
                    conversion += s;
                }
                else
                {
                    if (found)
                    {
                        if (nameConversionType == NameConversionType.NameToFieldName)
                        {
                            var item = SearchByFullName(s);
                            if (item != null)
                            {
                                conversion += item.GetFullFieldName();
                            }
                            else
                            {
                                conversion += s;
                            }
                        }
                        else if (nameConversionType == NameConversionType.FieldNameToName)
                        {
                            var item = SearchByFullFieldName(s);
                            if (item != null)
                            {
                                conversion += item.GetFullName();
                            }
                            else
                            {
                                conversion += s;
                            }
                        }
                    }
                    else
                    {
                        conversion += s;
                    }
                    // Reset after any text piece, so a second text piece before the closing
                    // bracket is not converted.
                    found = false;
                }
            }

            return conversion;
        }

        /// <summary>
        /// Depth-first: each top-level entry is compared before its subtree, so with duplicate
        /// names the first in list order wins; null when nothing matches.
        /// </summary>
        private CustomColumnInfo SearchByFullName(string fullName)
        {
            foreach (var item in _list)
            {
                if (item.GetFullName() == fullName)
                {
                    return item;
                }
                {
                    var col = SearchByFullNameRecursive(item, fullName);
                    if (col != null)
                    {
                        return col;
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// Children are held as ColumnInfo and cast here, so each child must be a CustomColumnInfo
        /// or the cast throws.
        /// </summary>
        private static CustomColumnInfo SearchByFullNameRecursive(CustomColumnInfo item, string fullName)
        {
            foreach (var col in item.Children.Cast<CustomColumnInfo>())
            {
                if (col.GetFullName() == fullName)
                {
                    return col;
                };

                var col2 = SearchByFullNameRecursive(col, fullName);
                if (col2 != null)
                {
                    return col2;
                }
            }

            return null;
        }
        /// <summary>
        /// Same walk as SearchByFullName, comparing GetFullFieldName instead.
        /// </summary>
        private CustomColumnInfo SearchByFullFieldName(string fullFieldName)
        {
            foreach (var item in _list)
            {
                if (item.GetFullFieldName() == fullFieldName)
                {
                    return item;
                }
                {
                    var col = SearchByFullFieldNameRecursive(item, fullFieldName);
                    if (col != null)
                    {
                        return col;
                    }
                }
            }

            return null;
        }
        private static CustomColumnInfo SearchByFullFieldNameRecursive(CustomColumnInfo item, string fullFieldName)
        {
            foreach (var col in item.Children.Cast<CustomColumnInfo>())
            {
                if (col.GetFullFieldName() == fullFieldName)
                {
                    return col;
                };

                var col2 = SearchByFullFieldNameRecursive(col, fullFieldName);
                if (col2 != null)
                {
                    return col2;
                }
            }

            return null;
        }


        /// <summary>
        /// Clear runs first, so any earlier content is replaced and the string pool is emptied.
        /// </summary>
        private void FillDataColumnList(List<DataColumn> dataColumns)
        {
            Clear();
            dataColumns?.ForEach(dc =>
            {
                CustomColumnInfo item = new CustomColumnInfo()
                {
                    Category = StringIntern(_datasourceType?.Name),
                    FieldName = StringIntern(dc.ColumnName),
                    Name = StringIntern(dc.ColumnName),
                    Type = dc.DataType,
                };
                Add(item);
            }
            );
        }
        /// <summary>
        /// Has two branches. A type without XPO class info is read by reflection into a flat list
        /// headed by a This entry. Otherwise it adds This, RecordId, the class members, the
        /// association lists and the class's own collection members, with child trees under
        /// references and lists.
        /// </summary>
        private void FillList(bool includeNonPersistent)
        {
            if (_datasourceClassinfo == null && _datasourceType != null)
            {
                // General Class
                CustomColumnInfo item = new CustomColumnInfo()
                {
                    Category = StringIntern(_datasourceType?.Name),
                    FieldName = StringIntern("This"),
                    Name =  StringIntern("This"),
                    Type = _datasourceType,
                    Description = StringIntern("This"),
                };
                Add(item);

                // Only public readable instance properties of simple types are kept. IsPrimitive
                // already covers int, long, float and short, while nullable types and enums match
                // none of the tests and are left out.
                foreach (PropertyInfo dcol in _datasourceType.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(prop => prop.CanRead))
                {
                    if (dcol.PropertyType.IsPrimitive ||
                           dcol.PropertyType == typeof(string) ||
                           dcol.PropertyType == typeof(decimal) ||
                           dcol.PropertyType == typeof(int) ||
                           dcol.PropertyType == typeof(long) ||
                           dcol.PropertyType == typeof(float) ||
                           dcol.PropertyType == typeof(short) ||
                           dcol.PropertyType == typeof(DateTime))
                    {
                        CustomColumnInfo col = new CustomColumnInfo()
                        {
                            Category = StringIntern(_datasourceType?.Name),
                            FieldName = StringIntern(dcol.Name),
                            Name = StringIntern(dcol.Name),
                            Type = dcol.PropertyType,
                        };
                        Add(col);
                    }
                }
            }
            else
            {
                // This
                CustomColumnInfo item4This = new CustomColumnInfo()
                {
                    Category = StringIntern(DefaultCategoryName),
                    FieldName = StringIntern("This"),
                    Name = StringIntern("This"),
                    Type = typeof(BaseDBItem),
                    Description = StringIntern("This"),
                };
                Add(item4This);
                // RecordId is not taken from the XPO members here, so it is added by hand;
                // SetChildColumns adds it to each expanded node the same way.
                Add(GetRecordIdCustomColumnInfo());

                IEnumerable members;
                // includeNonPersistent chooses between persistent properties only and all members
                // of the class.
                if (!includeNonPersistent)
                {
                    members = _datasourceClassinfo.PersistentProperties;
                }
                else
                {
                    members = _datasourceClassinfo.Members;
                }

                foreach (object member in members)
                {
                    XPMemberInfo mi = member as XPMemberInfo;
                    // RowGuid is hidden in any letter case.
                    if (mi.IsPublic && !mi.Name.Equals("RowGuid", StringComparison.OrdinalIgnoreCase))
                    {
                        var col = new CustomColumnInfo()
                        {
                            Category = StringIntern(DefaultCategoryName),
                            FieldName = StringIntern(mi.Name),
                            Name = StringIntern(mi.Name),
                            Type = mi.MemberType,
                            Description = StringIntern(GetDescription(mi)),
                        };
                        // A reference to a BaseDBItem subclass gets a child tree starting at depth
                        // 0.
                        if (mi.MemberType.IsSubclassOf(typeof(BaseDBItem)))
                        {
                            SetChildColumns(0, col, mi.MemberType);
                        }
                        Add(col);
                    }
                }

                // Assocs:
                foreach (object item in _datasourceClassinfo.AssociationListProperties)
                {
                    XPMemberInfo mi = item as XPMemberInfo;
                    if (mi.IsPublic)
                    {
                        var col = new CustomColumnInfo()
                        {
                            Category = StringIntern(DefaultCategoryName),
                            FieldName = StringIntern(mi.Name),
                            Name = StringIntern(mi.Name),
                            Type = mi.MemberType,
                        };
                        // The element type is the first generic argument of the list type.
                        Type modelType = mi.MemberType.GenericTypeArguments[0];
                        // A list of the datasource type itself gets no column at all.
                        if (modelType == null || !modelType.Equals(_datasourceType))
                        {
                            GetClassInfo(modelType);
                            col.Description = StringIntern(GetDescriptionForList(modelType, mi));
                            SetChildColumns(0, col, modelType);
                            Add(col);
                        }
                    }
                }

                // Cols:
                foreach (XPMemberInfo mi in _datasourceClassinfo.OwnMembers)
                {
                    if (mi.IsPublic && !_list.Exists(c => c.FieldName == mi.Name))
                    {
                        var col = new CustomColumnInfo()
                        {
                            Category = StringIntern(DefaultCategoryName),
                            FieldName = StringIntern(mi.Name),
                            Name = StringIntern(mi.Name),
                            Type = mi.MemberType,
                        };
                        // Only generic enumerables whose element type differs from the datasource
                        // type are added; other own members are left out.
                        Type memberType = mi.MemberType.IsGenericType && typeof(IEnumerable).IsAssignableFrom(mi.MemberType) ? mi.MemberType.GenericTypeArguments[0] : null;
                        if (memberType != null && !memberType.Equals(_datasourceType))
                        {
                            GetClassInfo(memberType);
                            col.Description = StringIntern(GetDescriptionForList(memberType, mi));
                            SetChildColumns(0, col, memberType);
                            Add(col);
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Builds the int RecordId entry. When a column is given, the entry points to it through
        /// Parent, but the caller still has to add it to that column's Children.
        /// </summary>
        private CustomColumnInfo GetRecordIdCustomColumnInfo(CustomColumnInfo col = null)
        {
            CustomColumnInfo customColumnInfo = new CustomColumnInfo()
            {
                Category = StringIntern(DefaultCategoryName),
                FieldName = StringIntern("RecordId"),
                Name = StringIntern("RecordId"),
                Type = typeof(int),
                Description = StringIntern("RecordId"),
            };
            if (col != null)
            {
                customColumnInfo.Parent = col;
            }
            return customColumnInfo;
        }

        /// <summary>
        /// Expands col with RecordId, the type's public persistent properties except RowGuid, and
        /// its public association lists, recursing into references and lists. A call at level 4
        /// returns at once, so a top-level column expands through levels 0 to 3. Nodes four steps
        /// below it have no children, not even RecordId, and this bound also stops reference cycles
        /// such as A to B to A. A type without class info gets only RecordId.
        /// </summary>
        private void SetChildColumns(int level, CustomColumnInfo col, Type datasourceType)
        {
            if (level == 4)
            {
                // stop analyzing;
                return;
            }
            col.Children.Add(GetRecordIdCustomColumnInfo(col));
            XPClassInfo xpClassInfo = GetClassInfo(datasourceType);
            if (xpClassInfo == null)
            {
                return;
            }
            foreach (XPMemberInfo xPMemberInfo in (xpClassInfo).PersistentProperties)
            {
                if (xPMemberInfo.IsPublic && !xPMemberInfo.Name.Equals("RowGuid", StringComparison.OrdinalIgnoreCase))
                {
                    CustomColumnInfo customColumnInfo = new CustomColumnInfo()
                    {
                        Category = StringIntern(DefaultCategoryName),
                        FieldName = StringIntern(xPMemberInfo.Name),
                        Name = StringIntern(xPMemberInfo.Name),
                        Type = xPMemberInfo.MemberType,
                        Parent = col,
                        Description = StringIntern(GetDescription(xPMemberInfo)),
                    };

                    // A reference back to the type being expanded is kept as a leaf rather than
                    // expanded.
                    if (xPMemberInfo.MemberType.IsSubclassOf(typeof(BaseDBItem)) && !xPMemberInfo.MemberType.Equals(datasourceType))
                    {
                        SetChildColumns(level + 1, customColumnInfo, xPMemberInfo.MemberType);
                    }
                    col.Children.Add(customColumnInfo);
                }
            }
            foreach (XPMemberInfo xPMemberInfo in xpClassInfo.AssociationListProperties)
            {
                if (xPMemberInfo.IsPublic)
                {
                    CustomColumnInfo customColumnInfo = new CustomColumnInfo()
                    {
                        Category = StringIntern(DefaultCategoryName),
                        FieldName = StringIntern(xPMemberInfo.Name),
                        Name = StringIntern(xPMemberInfo.Name),
                        Type = xPMemberInfo.MemberType,
                        Parent = col,
                    };
                    Type modelType = xPMemberInfo.MemberType.GenericTypeArguments[0];
                    customColumnInfo.Description = StringIntern(GetDescriptionForList(modelType, xPMemberInfo));

                    // Compares with the root datasource type, not the type being expanded: lists
                    // of the root type are dropped, and lists of other types are added and
                    // expanded.
                    if (modelType == null || !modelType.Equals(_datasourceType))
                    {
                        SetChildColumns(level + 1, customColumnInfo, modelType);
                        col.Children.Add(customColumnInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Metadata is looked up only for BaseDBItem subclasses; other types, or a missing session,
        /// give null.
        /// </summary>
        private XPClassInfo GetClassInfo(Type datasourceType)
        {
            if (datasourceType.IsSubclassOf(typeof(BaseDBItem)))
            {
                return session?.GetClassInfo(datasourceType);
            }
            return null;

        }


        /// <summary>
        /// A nullable type such as int? is named Nullable`1, so the underlying name is used with a
        /// question mark, giving Int32?.
        /// </summary>
        private string GetTypeName(Type type)
        {
            string typeName = type.Name;
            Type underlyingType = Nullable.GetUnderlyingType(type);
            if (underlyingType != null)
            {
                typeName = underlyingType.Name + "?";
            }
            return typeName;
        }

        /// <summary>
        /// Falls back to name when displayName is null or empty. Otherwise it strips leading
        /// opening and trailing closing brackets and turns dots into underscores, so
        /// [Customer.Name] becomes Customer_Name.
        /// </summary>
        private string GetDisplayName(string displayName, string name)
        {
            if (string.IsNullOrEmpty(displayName))
            {
                return name;
            }
            return displayName.TrimStart('[').TrimEnd(']').Replace('.', '_');
        }
        /// <summary>
        /// With the type included, an int? member displayed as Amount gives "(Int32?) Amount". Enum
        /// members, nullable or not, get a second line listing their names and values.
        /// </summary>
        private string GetDescription(XPMemberInfo xPMemberInfo, bool includeType = true)
        {
            string description = "";
            string nameWithoutBrackets = GetDisplayName(xPMemberInfo.DisplayName, xPMemberInfo.Name);

            if (includeType)
            {
                description = "(" + GetTypeName(xPMemberInfo.MemberType) + ") " + nameWithoutBrackets;
            }
            else
            {
                description = nameWithoutBrackets ?? "";
            }

            if (GetNonNullableType(xPMemberInfo.MemberType).IsEnum)
            {
                description += Environment.NewLine + GetEnumMembersAsString(xPMemberInfo.MemberType);
            }
            return description;
        }

        private Type GetNonNullableType(Type type)
        {
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                return Nullable.GetUnderlyingType(type);
            }
            return type;
        }

        /// <summary>
        /// Names and values both come back ordered by underlying value, so pairing them by index
        /// matches them up. Convert.ToInt64 prints any underlying integer type as a number. An enum
        /// with Red=1 and Blue=2 gives {Red=1, Blue=2}, and a null or non-enum type gives an empty
        /// string.
        /// </summary>
        private string GetEnumMembersAsString(Type enumType)
        {
            string result = "";
            if (enumType == null)
            {
                return result; // means now type to work with
            }

            Type nonNullableType = GetNonNullableType(enumType);
            if (!nonNullableType.IsEnum)
            {
                return result; // means wrong type to work with
            }

            string[] names = Enum.GetNames(nonNullableType);
            var values = Enum.GetValues(nonNullableType);

            var pairs = names.Select((name, index) =>
            {
                long enumValue = Convert.ToInt64(values.GetValue(index));
                return $"{name}={enumValue}";
            });

            string enumPairsString = string.Join(", ", pairs);
            result = "{" + enumPairsString + "}";

            return result;
        }
        /// <summary>
        /// Prefixes the type-free description with a parenthesised list label and the element
        /// type's name.
        /// </summary>
        private string GetDescriptionForList(Type listType, XPMemberInfo xPMemberInfo)
        {
            string descrNoType = GetDescription(xPMemberInfo, false);
            return "(Λίστα από " + listType.Name + ") " + descrNoType;
        }




        #region IList

        public CustomColumnInfo this[int index] { get => ((IList<CustomColumnInfo>)_list)[index]; set => ((IList<CustomColumnInfo>)_list)[index] = value; }

        public int Count => ((ICollection<CustomColumnInfo>)_list).Count;

        public bool IsReadOnly => ((ICollection<CustomColumnInfo>)_list).IsReadOnly;

        /// <summary>
        /// Adds at top level as given, without pooling strings or setting Parent.
        /// </summary>
        public void Add(CustomColumnInfo item)
        {
            ((ICollection<CustomColumnInfo>)_list).Add(item);
        }

        /// <summary>
        /// Unlinks Parent and Children through the whole tree before dropping the entries, then
        /// empties the string pool and starts a new inner list.
        /// </summary>
        public void Clear()
        {
            foreach (CustomColumnInfo item in _list)
            {
                ClearChildren(item.Children);
                item.Parent = null;
                item.Children.Clear();
            }

            _list.Clear();
            _strings.Clear();
            _list = new List<CustomColumnInfo>();
        }

        public bool Contains(CustomColumnInfo item)
        {
            return ((ICollection<CustomColumnInfo>)_list).Contains(item);
        }

        public void CopyTo(CustomColumnInfo[] array, int arrayIndex)
        {
            ((ICollection<CustomColumnInfo>)_list).CopyTo(array, arrayIndex);
        }

        public IEnumerator<CustomColumnInfo> GetEnumerator()
        {
            return ((IEnumerable<CustomColumnInfo>)_list).GetEnumerator();
        }

        public int IndexOf(CustomColumnInfo item)
        {
            return ((IList<CustomColumnInfo>)_list).IndexOf(item);
        }

        public void Insert(int index, CustomColumnInfo item)
        {
            ((IList<CustomColumnInfo>)_list).Insert(index, item);
        }

        public bool Remove(CustomColumnInfo item)
        {
            return ((ICollection<CustomColumnInfo>)_list).Remove(item);
        }

        public void RemoveAt(int index)
        {
            ((IList<CustomColumnInfo>)_list).RemoveAt(index);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable)_list).GetEnumerator();
        }



        #endregion
        /// <summary>
        /// Makes a repeated Dispose do nothing.
        /// </summary>
        private bool isDisposed = false;
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Empties the tree, then drops the session's identity map, disconnects and disposes the
        /// session, and forgets the datasource type and class info.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (isDisposed) return;

            if (disposing)
            {
                Clear();
                session?.DropIdentityMap();
                session?.Disconnect();
                session?.Dispose();
                _datasourceType = null;
                _datasourceClassinfo = null;
            }

            isDisposed = true;
        }

        /// <summary>
        /// Depth-first, nulls each node's Parent and empties its Children; a null list is ignored.
        /// </summary>
        private void ClearChildren(List<ColumnInfo> list)
        {
            if (list == null)
            {
                return;
            }
            foreach (ColumnInfo item in list)
            {
                item.Parent = null;
                ClearChildren(item.Children);
                item.Children.Clear();
            }
        }

        /// <summary>
        /// Returns the pooled instance equal to str, storing str itself the first time, so equal
        /// names and descriptions share one string object. Null passes through without pooling, and
        /// GetOrAdd keeps a single stored value if two threads add the same string.
        /// </summary>
        private string StringIntern(string str)
        {
            if (str == null)
                return null;

            string interned;
            if (_strings.TryGetValue(str, out interned))
                return interned;

            // Add if not present (thread-safe)
            return _strings.GetOrAdd(str, str);
        }
    }
}
