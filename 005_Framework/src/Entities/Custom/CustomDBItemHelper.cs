/*
 * Adds user-defined columns to persistent XPO entities at runtime, in two forms. A definition with
 * a base type gets a side table, named after the owner table with "_Custom" appended, that holds
 * one row per parent record keyed by ParentId. XPO members are registered so the owner class
 * exposes those columns, and extension rows are fetched lazily in batches and cached per parent
 * object in weak tables. A definition without a base type becomes generated C# source for a new
 * persistent class, which is compiled with Roslyn and stored as a Binary; at startup the stored
 * library is loaded and its table is created or altered. InitializeEntities clears the static
 * caches and fills the owner-to-extension map that FindExtension, OnRecordLoaded and GetExtension
 * read, so extension lookups return nothing until it has run.
 */
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using Framework.Attributes;
using Framework.Entities.Binaries;
using Framework.Enums;
using Framework.XPO;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Framework.Entities.Custom {
    public class CustomDBItemHelper {
        #region Constants
        public const string CUSTOM_LAYOUT_GROUP_NAME = "lcgCustomColumns";
        #endregion

        #region Constants private
        /// <summary>
        /// Appended to both the owner's table name and its class name, e.g. table "dbo.Orders" of
        /// class Order gives table "dbo.Orders_Custom" and class "Order_Custom".
        /// </summary>
        public const string CUSTOM_TABLE_SUFFIX = "_Custom";
        /// <summary>
        /// Identity primary key of every extension table created here; ParentId below holds the
        /// owner row's key and is unique, so a parent has at most one extension row.
        /// </summary>
        public const string EXTENSION_KEY_NAME = "ExtensionId";
        public const string EXTENSION_PARENT_NAME = "ParentId";

        /// <summary>
        /// Largest number of parents put in one ParentId IN query by LoadExtensions; it is also
        /// added to each custom column's visibility index in InitializeBaseEntity.
        /// </summary>
        private const int EXTENSION_BATCH_SIZE = 1000;

        /// <summary>
        /// Extension class infos keyed by extension table name, case-insensitively, so every owner
        /// class mapped to the same table shares one extension class.
        /// </summary>
        private static readonly Dictionary<string, XPClassInfo> _extensionClassInfos
            = new(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Owner class to extension class, filled by InitializeBaseEntity and read by FindExtension
        /// while walking base classes.
        /// </summary>
        private static readonly Dictionary<XPClassInfo, XPClassInfo> _extensionOwners = [];
        /// <summary>
        /// Memo of FindExtension per class, including classes that resolve to null; cleared
        /// together with the other maps in InitializeEntities.
        /// </summary>
        private static readonly ConcurrentDictionary<XPClassInfo, XPClassInfo> _extensionByClass = [];
        /// <summary>
        /// Parent object to its cached extension row. The entry lives only while the parent is
        /// alive, and an entry whose Row is null records that the parent is known to have no stored
        /// extension row.
        /// </summary>
        private static readonly ConditionalWeakTable<XPBaseObject, ExtensionEntry> _extensionObjects = new();
        /// <summary>
        /// Per session and extension class, the loaded parents waiting to be fetched in the next
        /// batch; weak references let queued parents be collected before that batch runs.
        /// </summary>
        private static readonly ConditionalWeakTable<Session,
            Dictionary<XPClassInfo, List<WeakReference<XPBaseObject>>>> _pendingRecords = new();

        /// <summary>
        /// Keeps the session the row belongs to beside the row, so a cached row is ignored when the
        /// parent is later used from a different session.
        /// </summary>
        private sealed class ExtensionEntry(Session session, XPBaseObject row) {
            public Session Session => session;
            public XPBaseObject Row => row;
        }
        #endregion

        #region Methods public
        /// <summary>
        /// Opens its own data layer on the connection string, reads every CustomDBItem and
        /// registers each one, then publishes the class infos that came out non-null in
        /// GlobalVariables.CustomClassInfos.
        /// </summary>
        public static void InitializeEntities(string connectionString, XPDictionary dict) {
            Session session;
            List<XPClassInfo> customClassInfos = [];

            // Clearing first means a repeated call rebuilds all extension registrations from the
            // current definitions instead of mixing them with earlier ones.
            _extensionClassInfos.Clear();
            _extensionOwners.Clear();
            _extensionByClass.Clear();

            // With AutoCreateOption.None XPO does not create or change schema itself; every table
            // and column this helper needs is created by explicit DDL below.
            var connectionProvider = XpoDefault.GetConnectionProvider(
                connectionString,
                AutoCreateOption.None
            );
            SimpleDataLayer dataLayer = new SimpleDataLayer(dict, connectionProvider);
            // Assigned before the session is created because the parameterless Session constructor
            // binds to XpoDefault.DataLayer.
            XpoDefault.DataLayer = dataLayer;

            using (dataLayer) {
                session = new Session();

                // BaseType null marks a standalone class built from a compiled library; otherwise
                // the definition adds columns to the existing class named by BaseType.
                new XPCollection<CustomDBItem>(session).ToList().ForEach(customDBItem => {
                    XPClassInfo? customClassInfo = null;
                    if (customDBItem.BaseType == null) {
                        customClassInfo = InitializeEntity(session, customDBItem, dict);
                    }
                    else {
                        customClassInfo = InitializeBaseEntity(session, customDBItem, dict);
                    }

                    if (customClassInfo != null) {
                        customClassInfos.Add(customClassInfo);
                    }
                });
            }
            GlobalVariables.CustomClassInfos = customClassInfos;
        }

        /// <summary>
        /// Extends an existing persistent class: resolves its extension class, registers it, and
        /// for each custom column adds a member to the extension class, a matching member on the
        /// owner class and, when missing, the database column. Returns null when the owner has no
        /// table or key.
        /// </summary>
        private static XPClassInfo? InitializeBaseEntity(Session session, CustomDBItem customDBItem, XPDictionary dict) {
            XPClassInfo rtn = session.GetClassInfo(customDBItem.BaseType!);
            XPClassInfo? extension = GetExtensionClassInfo(session, rtn, dict);
            if (extension == null) {
                return null;
            }

            // Registering here is what lets FindExtension resolve this class and any subclass to
            // the extension.
            _extensionOwners[rtn] = extension;

            customDBItem.CustomColumnsList.ForEach(customColumn => {
                // Columns without a name or CLR type are skipped entirely: no member and no
                // column.
                if (string.IsNullOrEmpty(customColumn.Name) || customColumn.Type == null) {
                    return;
                }

                List<Attribute> attributes = [];
                // Settings shown for the column in the owner's UI; visibilityIndex is offset by
                // EXTENSION_BATCH_SIZE, so a column with VisibilityIndex 3 gets 1003.
                PropertySettingsAttribute propertySettings = new PropertySettingsAttribute(
                    "",                                         // displayFormat
                    null,                                       // editMask
                    true,                                       // isVisible
                    true,                                       // isAllowEdit
                    false,                                      // isReadOnly
                    false,                                      // isAllowMerge
                    false,                                      // isSortable
                    0,                                          // width
                    ColumnSortOrder.None,                       // sortOrder
                    0,                                          // sortIndex
                    0,                                          // groupIndex
                    false,                                      // isDisplayFormatAddedToFilter
                    false,                                      // excludeFromExport
                    EXTENSION_BATCH_SIZE + customColumn.VisibilityIndex, // visibilityIndex
                    false,                                      // isSizable
                    false,                                      // allowHtmlEditor
                    false,                                      // isAutoPostBack
                    false                                       // isAddIndexForeignKey
                );

                // The CLR type used for the column on both classes; see ExtensionMemberType for
                // which types become nullable.
                Type extensionMemberType = ExtensionMemberType(customColumn);

                // Lookup columns also get two non-persistent helper members on the owner class,
                // and their names are stored in the settings as id and name fields.
                if (customColumn.ColumnType == CustomColumnType.DBItem) {
                    var (lookupIdName, lookupNameName) = LookupMemberNames(customColumn);

                    // Each FindMember check keeps a repeated initialization from declaring the
                    // same member twice on a class.
                    if (rtn.FindMember(lookupIdName) == null) {
                        CustomDBItemMember rtnLookupIdMember = new CustomDBItemMember(
                            rtn,
                            lookupIdName,
                            customColumn.Name,
                            CustomDBItemMemberType.RecordId
                        );
                        rtnLookupIdMember.AddAttribute(new NonPersistentAttribute());
                    }
                    if (rtn.FindMember(lookupNameName) == null) {
                        CustomDBItemMember rtnLookupNameMember = new CustomDBItemMember(
                            rtn,
                            lookupNameName,
                            customColumn.Name,
                            CustomDBItemMemberType.Name
                        );
                        rtnLookupNameMember.AddAttribute(new NonPersistentAttribute());
                    }

                    propertySettings.IdFieldName = lookupIdName;
                    propertySettings.NameFieldName = lookupNameName;
                }

                attributes.Add(propertySettings);

                if (extension.FindMember(customColumn.Name) == null) {
                    List<Attribute> extensionAttributes = [];
                    // SizeAttribute(-1) is XPO's unlimited size; TextSmall columns are limited to
                    // 200 characters, other types keep XPO's default.
                    if (customColumn.ColumnType == CustomColumnType.TextMax) {
                        extensionAttributes.Add(new SizeAttribute(-1));
                    }
                    else if (customColumn.ColumnType == CustomColumnType.TextSmall) {
                        extensionAttributes.Add(new SizeAttribute(200));
                    }
                    extension.CreateMember(customColumn.Name, extensionMemberType, [.. extensionAttributes]);
                }

                if (rtn.FindMember(customColumn.Name) == null) {
                    // A class info for the referenced type is passed only when the column type
                    // derives from BaseDBItem, i.e. for references to other records.
                    XPClassInfo? lookupTypeInfo = customColumn.Type!.IsSubclassOf(typeof(BaseDBItem)) ? dict.GetClassInfo(customColumn.Type!) : null;

                    // Member declared on the owner class for this column, handed the extension
                    // class info together with the member type and lookup class info.
                    CustomDBItemExtensionMember rtnCustomColumnMember = new(
                        rtn,
                        customColumn.Name,
                        extensionMemberType,
                        lookupTypeInfo,
                        extension);

                    // Only this owner-side member receives the PropertySettings; the
                    // extension-side member gets just the size attribute.
                    attributes.ForEach(attribute => rtnCustomColumnMember.AddAttribute(attribute));
                }

                // Checking the live schema first keeps the ALTER from failing when the column
                // already exists from an earlier run.
                if (ColumnExists(session, extension.TableName, customColumn.Name)) {
                    return;
                }

                // Boolean columns are added NOT NULL with default 0, so existing rows read false;
                // every other type is added as NULL because existing rows have no value.
                string IsNull = "NULL";
                if (customColumn.ColumnType == CustomColumnType.Boolean) {
                    IsNull = "NOT NULL DEFAULT 0";
                }

                // The column name is bracketed with any "]" doubled; DBType is inserted as stored
                // in the definition.
                session.ExecuteNonQuery(
                    $"ALTER TABLE {QuoteTableName(extension.TableName)} ADD " +
                    $"[{customColumn.Name.Replace("]", "]]")}] {customColumn.DBType} {IsNull}");
            });

            return rtn;
        }

        /// <summary>
        /// Builds the two helper member names for a lookup column: "CustomerId" becomes "Customer",
        /// giving "CustomerRowId" and "CustomerName". Replace removes each occurrence of "Id", not
        /// only a trailing one.
        /// </summary>
        internal static (string IdName, string NameName) LookupMemberNames(CustomDBItemColumn customColumn) {
            string baseName = customColumn.Name.Replace("Id", "");
            return (IdName: $"{baseName}RowId", NameName: $"{baseName}Name");
        }

        /// <summary>
        /// Wraps non-nullable value types in Nullable, e.g. int becomes int? and DateTime becomes
        /// DateTime?, so the member can hold null like the NULL columns added for them. bool, types
        /// already nullable and reference types are returned unchanged.
        /// </summary>
        private static Type ExtensionMemberType(CustomDBItemColumn customColumn) {
            Type type = customColumn.Type;

            return type.IsValueType && type != typeof(bool) && Nullable.GetUnderlyingType(type) == null
                ? typeof(Nullable<>).MakeGenericType(type)
                : type;
        }

        /// <summary>
        /// Finds or creates the extension class for an entity: resolves the class that owns the
        /// entity's table, makes sure the "_Custom" table exists, and builds an XPO class with
        /// ExtensionId and ParentId members. Returns null for an entity without table or key.
        /// </summary>
        private static XPClassInfo? GetExtensionClassInfo(Session session, XPClassInfo? entity, XPDictionary dict) {
            if (entity?.TableName == null || entity.KeyProperty == null) {
                return null;
            }

            XPClassInfo owner = entity;
            // The owner becomes the highest persistent ancestor with a key that maps to the same
            // table, so subclasses sharing one table share one extension table and class.
            for (XPClassInfo? cursor = entity.BaseClass; cursor != null; cursor = cursor.BaseClass) {
                if (cursor.IsPersistent && cursor.KeyProperty != null && cursor.TableName == entity.TableName) {
                    owner = cursor;
                }
            }

            string extensionTable = owner.TableName + CUSTOM_TABLE_SUFFIX;
            // A cache hit skips both the DDL and the orphan cleanup; they run once per extension
            // table per initialization.
            if (_extensionClassInfos.TryGetValue(extensionTable, out XPClassInfo? cached)) {
                return cached;
            }

            string quotedExtensionTable = QuoteTableName(extensionTable);

            // OBJECT_ID with type 'U' returns NULL unless a user table of that name exists; the
            // parameter is the bracketed name, which OBJECT_ID accepts.
            if (session.ExecuteScalar(
                    "SELECT CAST(IIF(OBJECT_ID(@p0, N'U') IS NULL, 0, 1) as bit)",
                    new QueryParameterCollection(new OperandValue(quotedExtensionTable))) as bool? != true) {
                // The UNIQUE constraint on ParentId enforces one extension row per parent;
                // constraint names use the bare table name, e.g. PK_Orders_Custom.
                session.ExecuteNonQuery(
                    $"CREATE TABLE {quotedExtensionTable} (" +
                    $"  [{EXTENSION_KEY_NAME}] INT IDENTITY (1, 1) NOT NULL, " +
                    $"  [{EXTENSION_PARENT_NAME}] INT NOT NULL, " +
                    $"  CONSTRAINT [PK_{TableNameWithoutSchema(extensionTable)}] PRIMARY KEY CLUSTERED ([{EXTENSION_KEY_NAME}] ASC), " +
                    $"  CONSTRAINT [UQ_{TableNameWithoutSchema(extensionTable)}_{EXTENSION_PARENT_NAME}] UNIQUE ([{EXTENSION_PARENT_NAME}]))");
            }
            else {
                // When the table already exists, rows whose parent key no longer appears in the
                // owner table are deleted, matching on the owner key's mapped column.
                session.ExecuteNonQuery(
                    $"DELETE e FROM {quotedExtensionTable} e " +
                    $"WHERE NOT EXISTS (SELECT 1 FROM {QuoteTableName(owner.TableName)} p " +
                    $"                  WHERE p.[{owner.KeyProperty.MappingField}] = e.[{EXTENSION_PARENT_NAME}])");
            }

            // The new class derives from CustomDBItemExtension, maps to the extension table, and
            // has optimistic locking and deferred deletion turned off, so deletions remove the row
            // directly.
            XPClassInfo extension = dict.CreateClass(
                dict.GetClassInfo(typeof(CustomDBItemExtension)),
                owner.ClassType.Name + CUSTOM_TABLE_SUFFIX,
                new PersistentAttribute(extensionTable),
                new OptimisticLockingAttribute(false),
                new DeferredDeletionAttribute(false));

            extension.CreateMember(EXTENSION_KEY_NAME, typeof(int),
                new KeyAttribute(true));
            // Typed as the owner class, so XPO treats ParentId as a reference and stores the
            // owner's key in it.
            extension.CreateMember(EXTENSION_PARENT_NAME, owner.ClassType);

            _extensionClassInfos[extensionTable] = extension;
            return extension;
        }

        /// <summary>
        /// Returns the extension registered for the class or its nearest registered ancestor,
        /// memoizing each answer, null included. Before any registration it returns null without
        /// memoizing.
        /// </summary>
        internal static XPClassInfo? FindExtension(XPClassInfo? classInfo) {
            if (classInfo == null || _extensionOwners.Count == 0) {
                return null;
            }

            return _extensionByClass.GetOrAdd(classInfo, c => {
                for (XPClassInfo? cursor = c; cursor != null; cursor = cursor.BaseClass) {
                    if (_extensionOwners.TryGetValue(cursor, out XPClassInfo? extension)) {
                        return extension;
                    }
                }
                return null;
            });
        }

        /// <summary>
        /// Called when a record is loaded. A cached, persisted extension row from the same session
        /// is reloaded so it matches the refreshed parent; otherwise the record is queued so its
        /// extension can be fetched in the next batch.
        /// </summary>
        public static void OnRecordLoaded(XPBaseObject record) {
            Session? session = record?.Session;
            XPClassInfo? extension = FindExtension(record?.ClassInfo);
            if (session == null || extension == null) {
                return;
            }

            // The entry is removed first and put back only when the row can be reloaded, so a
            // stale, deleted or foreign-session row is dropped from the cache.
            if (_extensionObjects.TryGetValue(record!, out ExtensionEntry? entry)) {
                _extensionObjects.Remove(record!);
                if (entry.Row != null
                    && entry.Session == session
                    && !entry.Row.IsDeleted
                    && !session.IsNewObject(entry.Row)) {
                    session.Reload(entry.Row);
                    _extensionObjects.AddOrUpdate(record!, entry);
                    return;
                }
            }

            // Created on first use for a session and kept only while that session is alive.
            var sessionPending = _pendingRecords.GetOrCreateValue(session);

            // LoadExtensions takes the same lock before draining the list, so queuing and draining
            // do not overlap.
            lock (sessionPending) {
                if (!sessionPending.TryGetValue(extension, out List<WeakReference<XPBaseObject>>? list)) {
                    sessionPending[extension] = list = [];
                }
                list.Add(new WeakReference<XPBaseObject>(record!));
            }
        }

        #endregion

        #region Methods internal
        /// <summary>
        /// Returns the parent's extension row from the cache, from the database through a batch
        /// load, or, when create is true, as a new unsaved row. Returns null for non-XPO parents,
        /// parents without session, or when nothing exists and create is false.
        /// </summary>
        internal static XPBaseObject? GetExtension(object parent, XPClassInfo extension, bool create) {
            XPBaseObject? record = parent as XPBaseObject;
            if (record?.Session == null) {
                return null;
            }

            Session session = record.Session;

            if (_extensionObjects.TryGetValue(record, out ExtensionEntry? entry) && entry.Session == session) {
                if (entry.Row != null) {
                    if (!entry.Row.IsDeleted) {
                        // A new row is still valid only while it is queued for saving in this
                        // session; a new row no longer in that list is discarded and looked up
                        // again.
                        if (!session.IsNewObject(entry.Row) || session.GetObjectsToSave().Cast<object>().Contains(entry.Row)) {
                            return entry.Row;
                        }
                    }
                    entry = null;
                }
            }
            else {
                // Entries from another session are ignored; an entry with a null Row keeps entry
                // non-null, so a known absence is not queried again.
                entry = null;
            }

            // Only persisted parents can have a stored extension row, so new parents skip the
            // query.
            if (entry == null && !session.IsNewObject(record)) {
                LoadExtensions(session, extension, record);
                // After loading, a null Row means the database has no row for this parent, so
                // control goes on to the create branch.
                if (_extensionObjects.TryGetValue(record, out entry) && entry.Row != null) {
                    return entry.Row;
                }
            }

            if (!create) {
                return null;
            }

            // The new row is only attached to the session here; it is written when the session
            // commits.
            XPBaseObject? created = extension.CreateNewObject(session) as XPBaseObject;
            extension.GetMember(EXTENSION_PARENT_NAME).SetValue(created, record);

            // Non-nullable value members that came out null are set to their default, e.g. a bool
            // column gets false, matching the NOT NULL DEFAULT 0 column.
            foreach (var property in extension.PersistentProperties) {
                if (!property.IsKey
                    && property.MemberType.IsValueType
                    && Nullable.GetUnderlyingType(property.MemberType) == null
                    && property.GetValue(created!) == null) {
                    property.SetValue(created!, Activator.CreateInstance(property.MemberType));
                }
            }

            // Caching the new row lets later calls return it while it is queued for saving.
            _extensionObjects.AddOrUpdate(record, new ExtensionEntry(session, created!));
            return created;
        }

        /// <summary>
        /// Fetches extension rows for the given record plus every queued parent of the same session
        /// and extension class, and caches a result, row or null, for each of them.
        /// </summary>
        private static void LoadExtensions(Session session, XPClassInfo extension, XPBaseObject record) {
            List<XPBaseObject> objects = [record];

            if (_pendingRecords.TryGetValue(session, out var sessionPending)) {
                lock (sessionPending) {
                    // Remove takes the whole list out under the lock, so each queued parent is
                    // handled by one load only.
                    if (sessionPending.Remove(extension, out List<WeakReference<XPBaseObject>>? list)) {
                        foreach (WeakReference<XPBaseObject> reference in list) {
                            // Parents that were collected, moved to another session, deleted, are
                            // new, or already have a cache entry are left out.
                            if (reference.TryGetTarget(out XPBaseObject? pending)
                                && pending.Session == session
                                && !pending.IsDeleted
                                && !session.IsNewObject(pending)
                                && !_extensionObjects.TryGetValue(pending, out _)) {
                                objects.Add(pending);
                            }
                        }
                    }
                }
            }

            XPMemberInfo parentMember = extension.GetMember(EXTENSION_PARENT_NAME);
            // Distinct drops duplicates such as the record also being queued; 2500 parents are
            // fetched as three queries of 1000, 1000 and 500.
            foreach (XPBaseObject[] batch in objects.Distinct().Chunk(EXTENSION_BATCH_SIZE)) {
                // Reference equality matches rows to the exact parent instances in the batch,
                // whatever Equals those classes define.
                Dictionary<XPBaseObject, XPBaseObject> byParent
                    = new(ReferenceEqualityComparer.Instance);
                foreach (XPBaseObject row in new XPCollection(session, extension,
                        new InOperator(EXTENSION_PARENT_NAME, batch))) {
                    if (parentMember.GetValue(row) is XPBaseObject parent) {
                        byParent[parent] = row;
                    }
                }
                // Every parent in the batch gets an entry, with a null row when none was found, so
                // GetExtension does not query for it again.
                foreach (XPBaseObject parent in batch) {
                    _extensionObjects.AddOrUpdate(parent,
                        new ExtensionEntry(session, byParent.GetValueOrDefault(parent)));
                }
            }
        }

        /// <summary>
        /// Brackets each dot-separated part after stripping brackets already present: "dbo.Orders"
        /// and "[dbo].[Orders]" both give "[dbo].[Orders]", and a "]" inside a part is doubled.
        /// </summary>
        private static string QuoteTableName(string tableName) {
            return string.Join(".", tableName
                .Split('.')
                .Select(part => "[" + part.Trim('[', ']').Replace("]", "]]") + "]"));
        }

        /// <summary>
        /// Brackets a single identifier and doubles any "]", e.g. "a]b" gives "[a]]b]".
        /// </summary>
        private static string QuoteColumnName(string columnName) {
            return "[" + columnName.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Keeps the last dot-separated part without brackets, e.g. "dbo.Orders_Custom" gives
        /// "Orders_Custom".
        /// </summary>
        private static string TableNameWithoutSchema(string tableName) {
            return tableName
                .Split('.')
                .Last()
                .Trim('[', ']');
        }

        /// <summary>
        /// Registers a standalone class from its stored library, then creates its table, or adds
        /// the columns the table lacks, in one statement. Returns null when no library is stored
        /// for the definition.
        /// </summary>
        private static XPClassInfo? InitializeEntity(Session session, CustomDBItem customDBItem, XPDictionary dict) {
            XPClassInfo? rtn = LoadExtendedClassInfo(customDBItem, dict, session);
            if (rtn == null) {
                return rtn;
            }

            bool tableExists = CustomTableExists(session, customDBItem);

            List<string> columnsSQLLines = [];
            // A new table gets the key column named after the class key property, plus a row GUID
            // and audit columns, and a clustered primary key on the key.
            if (!tableExists) {
                columnsSQLLines.Add(
                    $"{QuoteColumnName(rtn.KeyProperty!.Name)} INT IDENTITY (1, 1) NOT NULL, " +
                    $"[RowGuid] UNIQUEIDENTIFIER DEFAULT (newid()) NOT NULL, " +
                    $"[DateCreated] DATETIME NULL DEFAULT (getdate()), " +
                    $"[UserCreatedId] INT NULL, " +
                    $"[DateLastModified] DATETIME NULL, " +
                    $"[UserLastModifiedId] INT NULL, " +
                    $"CONSTRAINT {QuoteColumnName("PK_" + rtn.TableName)} PRIMARY KEY CLUSTERED ({QuoteColumnName(rtn.KeyProperty.Name)} ASC)"
                    );
            }

            customDBItem.CustomColumnsList.ForEach(customColumn => {
                List<Attribute> attributes = [];

                if (customColumn.ColumnType != CustomColumnType.DBItem) {
                    attributes.Add(new NullableAttribute(customColumn.AllowNulls));
                }

                // For a table that does not exist yet COL_LENGTH is NULL, so every column is
                // included in the CREATE.
                bool exists = ColumnExists(session, customDBItem.TableName, customColumn.Name);
                if (exists) {
                    return;
                }

                string IsNull = "NULL";
                if (customColumn.ColumnType == CustomColumnType.Boolean) {
                    IsNull = "NOT NULL DEFAULT 0";
                }

                string line = tableExists
                    ? exists
                        ? string.Empty
                        : $"{QuoteColumnName(customColumn.Name)} {customColumn.DBType} {IsNull} "
                   : $"{QuoteColumnName(customColumn.Name)} {customColumn.DBType} {IsNull} ";

                if (!string.IsNullOrEmpty(line)) {
                    columnsSQLLines.Add(line);
                }
            });

            // When the table exists and already has every column, no statement is sent.
            if (columnsSQLLines.Count > 0) {
                session.ExecuteNonQuery(GenerateExtendedTableSQL(customDBItem, tableExists, columnsSQLLines));
            }

            return rtn;
        }

        /// <summary>
        /// Finds the definition whose BaseTypeName equals the type's full name; null when there is
        /// none or either argument is null.
        /// </summary>
        public static CustomDBItem? GetCustomDBItem(Type? type, IDBItemSession session) {
            if (type == null || session == null) {
                return null;
            }

            CriteriaOperator criteriaOperator = CriteriaOperator.Parse("BaseTypeName = ?", type.FullName);
            CustomDBItem? customDBItem = session.FindObject<CustomDBItem>(criteriaOperator);

            return customDBItem;
        }

        /// <summary>
        /// Returns a new list, so callers can change it without touching the definition; it is
        /// empty when the type has no definition.
        /// </summary>
        public static List<CustomDBItemColumn> GetCustomColumns(Type? type, IDBItemSession session) {
            List<CustomDBItemColumn> rtn = [];
            CustomDBItem? customDBItem = GetCustomDBItem(type, session);

            if (customDBItem == null) {
                return rtn;
            }

            rtn.AddRange(customDBItem.CustomColumnsList);

            return rtn;
        }

        /// <summary>
        /// Loads the library stored as a CustomFieldDll Binary named "&lt;TableName&gt;.dll" and
        /// returns the class info of its record class, or null when no such Binary exists.
        /// </summary>
        private static XPClassInfo? LoadExtendedClassInfo(CustomDBItem customDBItem, XPDictionary dict, Session session) {
            string assemblyName = customDBItem.TableName;
            CriteriaOperator criteriaOperator = CriteriaOperator.Parse(
                                      "ContentType = ? AND Filename = ? ",
                                      BinaryContentType.CustomFieldDll,
                                      assemblyName + ".dll");

            Binary? customAssemblyBinary
                = Binary.Find(session, BinaryContentType.CustomFieldDll, filename: assemblyName + ".dll").FirstOrDefault();

            if (customAssemblyBinary == null) {
                return null;
            }

            // The stored library is loaded into the process. Its record class is the one class the
            // generator below writes; the compiler may add attribute types of its own beside it.
            Assembly customAssembly = Assembly.Load(customAssemblyBinary.Content);
            Type? typeOfAssembly = customAssembly.GetTypes().FirstOrDefault(type => type.IsSubclassOf(typeof(CustomBaseDBItem)));

            // Registers the loaded assembly's persistent classes in the dictionary, so
            // GetClassInfo below resolves the loaded type.
            dict.GetDataStoreSchema(customAssembly);
            XPClassInfo classInfoExt = dict.GetClassInfo(typeOfAssembly);

            return classInfoExt;
        }

        /// <summary>
        /// Checks for a user table under the definition's unquoted table name; true only when the
        /// query yields a bool true.
        /// </summary>
        private static bool CustomTableExists(Session session, CustomDBItem customDBItem) {
            return session.ExecuteScalar(
                    "SELECT CAST(IIF(OBJECT_ID(@p0, N'U') IS NULL, 0, 1) as bit) ",
                    new QueryParameterCollection(new OperandValue(customDBItem.TableName))) is bool b
                && b is true;
        }

        /// <summary>
        /// COL_LENGTH is NULL when either the table or the column is missing, so a missing table
        /// also yields false.
        /// </summary>
        private static bool ColumnExists(Session session, string tableName, string columnName) {
            string sql = "SELECT CAST(IIF(COL_LENGTH(@p0, @p1) IS NULL, 0, 1) as bit) ";
            return session.ExecuteScalar(sql,
                new QueryParameterCollection(new OperandValue(tableName), new OperandValue(columnName))) as bool? == true;
        }

        /// <summary>
        /// Joins the column lines with commas into one statement, e.g. an existing table "Invoice"
        /// with lines for Amount and Paid gives "ALTER TABLE [Invoice] ADD [Amount] ... ,[Paid]
        /// ...".
        /// </summary>
        private static string GenerateExtendedTableSQL(CustomDBItem customDBItem, bool tableExists, List<string> columnsSQLLines) {
            string sRtn = string.Empty;
            string exTableName = QuoteTableName(customDBItem.TableName);
            string sColumns = string.Join(",", columnsSQLLines.ToArray());

            if (tableExists) {
                sRtn = "ALTER TABLE " + exTableName + " ADD " + sColumns;
            }
            else {
                sRtn = $"CREATE TABLE {exTableName} (" +
                       $"  {sColumns} " +
                       $")";
            }

            return sRtn;
        }

        /// <summary>
        /// Builds a library for each standalone definition (BaseType null), stores each successful
        /// build as a CustomFieldDll Binary, and returns one build result per definition in
        /// collection order, failures included.
        /// </summary>
        public static List<CustomDBItemLibraryBuildResult> CreateExtendedDBItemLibraries(
                            DBItemSession session, List<Type> extraTypes) {
            List<CustomDBItemLibraryBuildResult> rtn = [];

            new XPCollection<CustomDBItem>(session)
            .Where(c => c.BaseType == null).ToList()
            .ForEach(customDBItem => {
                string exName = customDBItem.TableName + ".dll";
                CustomDBItemLibraryBuildResult result = CreateExtendedDBItemLibrary(
                                                            customDBItem, session, extraTypes);
                rtn.Add(result);
                if (result.BuildError == AssemblyBuildErrors.NoErrors) {
                    // An existing Binary with the same file name is overwritten, so a rebuild
                    // replaces the library that InitializeEntities loads.
                    Binary? binary = Binary.Find(session, BinaryContentType.CustomFieldDll, filename: exName).FirstOrDefault();
                    if (binary == null) {
                        binary = new Binary(session) {
                            ContentType = BinaryContentType.CustomFieldDll,
                            Filename = exName
                        };
                    }
                    binary.Content = result.Library!;
                    binary.Save();
                }
            });
            // All saved Binaries are committed together after every definition has been built.
            session.CommitChanges();
            return rtn;
        }

        /// <summary>
        /// Generates the C# source of a persistent class named after the table, with one property
        /// per custom column, and compiles it against the framework and extra assemblies.
        /// </summary>
        private static CustomDBItemLibraryBuildResult CreateExtendedDBItemLibrary(CustomDBItem customDBItem,
                                                        Session session, List<Type> extraTypes) {
            // The table name and every column name are placed unescaped into the generated source,
            // so any name that is not a valid C# identifier fails the build before compiling.
            if (!SyntaxFacts.IsValidIdentifier(customDBItem.TableName)
                || customDBItem.CustomColumnsList.Any(column => !SyntaxFacts.IsValidIdentifier(column.Name))) {
                return new CustomDBItemLibraryBuildResult(null, AssemblyBuildErrors.BuildFailed);
            }

            Type cdbiType = typeof(CustomBaseDBItem);
            XPClassInfo cdbiClassInfo = session.GetClassInfo(cdbiType);
            // Name of the generated key property, e.g. table "Invoice" gives "InvoiceId", which
            // reads and writes RecordId.
            string cdbiId = customDBItem.TableName + "Id";

            string nl = Environment.NewLine;         // new line characters
            string ts = "\t";                           // tabset tab

            #region Class text                         // Class text variable definitions
            string cUsings = $"using DevExpress.Data.Filtering; {nl}" +
                             $"using DevExpress.Xpo; {nl}" +
                             $"using DevExpress.Xpo.Metadata; {nl}" +
                             $"using System; {nl}" +
                             $"using Framework.Attributes; {nl}{nl}";

            string cNamespace = $"namespace {cdbiType.Namespace} {nl}" +
                                $"{{ {nl}";

            // Maps the generated class to the table named exactly as the definition.
            string cPeristant = ts + $"[Persistent(\"{customDBItem.TableName}\")] {nl}";

            string cClassDeclaration = ts + $"public class {customDBItem.TableName} : {cdbiType.FullName} {nl}" +
                                       ts + $"{{ {nl}";

            string cProperties = ts + ts + $"[Key(true)] {nl}" +
                                 ts + ts + $"public int {cdbiId} {nl}" +
                                 ts + ts + $"{{ {nl}" +
                                 ts + ts + ts + $"get => RecordId; {nl}" +
                                 ts + ts + ts + $"set => RecordId = value; {nl}" +
                                 ts + ts + $"}} {nl}";

            customDBItem.CustomColumnsList.ForEach(column => {
                // Puts a blank line before each column's property block.
                if (cProperties.Length > 0) {
                    cProperties += nl;
                }

                if (column.ColumnType == CustomColumnType.DBItem) {
                    // A lookup column produces three properties: the persisted reference, a
                    // non-persistent int? id that looks the record up by key when set, and a
                    // non-persistent name read from the referenced record's Header.
                    cProperties += ts + ts + $"[PropertySettings(nameof({column.Name}Id), nameof({column.Name}Name), visibleIndex: {column.VisibilityIndex})]" + nl +
                                   ts + ts + $"public {column.Type!.FullName} {column.Name} {nl}" +
                                   ts + ts + $"{{ {nl}" +
                                   ts + ts + ts + $"get => GetPropertyValue<{column.Type.FullName}>(nameof({column.Name})); {nl}" +
                                   ts + ts + ts + $"set => SetPropertyValue(nameof({column.Name}), value); {nl}" +
                                   ts + ts + $"}} {nl}" + nl +

                                   ts + ts + $"[NonPersistent]" + nl +
                                   ts + ts + $"public int? {column.Name}Id {nl}" +
                                   ts + ts + $"{{ {nl}" +
                                   ts + ts + ts + $"get => {column.Name}?.RecordId; {nl}" +
                                   ts + ts + ts + $"set => {column.Name} = this.Session.GetObjectByKey<{column.Type.FullName}>(value); {nl}" +
                                   ts + ts + $"}} {nl}" + nl +

                                   ts + ts + $"[NonPersistent]" + nl +
                                   ts + ts + $"public string {column.Name}Name => {column.Name}?.Header; {nl}";
                }
                else {
                    // Other columns produce one persisted property of the column's CLR type, read
                    // and written through XPO's property value helpers.
                    cProperties += ts + ts + $"[PropertySettings(visibleIndex: {column.VisibilityIndex})] {nl}" +
                                   ts + ts + $"public {column.Type!.FullName} {column.Name} {nl}" +
                                   ts + ts + $"{{ {nl}" +
                                   ts + ts + ts + $"get => GetPropertyValue<{column.Type.FullName}>(nameof({column.Name})); {nl}" +
                                   ts + ts + ts + $"set => SetPropertyValue(nameof({column.Name}), value); {nl}" +
                                   ts + ts + $"}} {nl}";
                }
            });

            // The three constructors pass straight through to the matching CustomBaseDBItem
            // constructors.
            string cConstructor = nl + ts + ts + $"public {customDBItem.TableName}() : base() {{ }}" + nl +
                                  ts + ts + $"public {customDBItem.TableName}(Session session) : base(session) {{ }}" + nl +
                                  ts + ts + $"public {customDBItem.TableName}(Session session, XPClassInfo classInfo) : base(session, classInfo) {{ }}" + nl;

            string cClassTail = ts + $"}} " + nl;

            string cNamepsaceTail = $"}} " + nl;

            string rtn = cUsings + cNamespace + cPeristant + cClassDeclaration + cProperties + cConstructor + cClassTail + cNamepsaceTail;
            #endregion

            string assemblyName = customDBItem.TableName;
            // Left empty, so the generated library embeds no resources.
            List<string> files = [];

            // Assemblies the generated source uses: XPO, the framework, DevExpress.Data,
            // System.ComponentModel and the assembly of CustomBaseDBItem.
            List<string> libraries = [
                typeof(XPLiteObject).Assembly.Location,
                typeof(BaseDBItem).Assembly.Location,              // Framework
                typeof(CriteriaOperator).Assembly.Location,        // DevExpress.Data.Filtering
                typeof(System.ComponentModel.Component).Assembly.Location,
                cdbiClassInfo.ClassType.Assembly.Location
            ];

            extraTypes.ForEach(extraType => {
                libraries.Add(extraType.Assembly.Location);
            });

            // The library is built against the reference assemblies of the runtime it is loaded
            // into: .NET's reference packs, or the .NET Framework (and Mono, both 4.x) of this process.
            return BuildCustomAssembly(rtn, assemblyName, files, libraries, useNetCore: Environment.Version.Major > 4);
        }

        /// <summary>
        /// Compiles C# source into DLL bytes in memory with Roslyn. Returns a specific error code
        /// without compiling when the .NET reference pack or System.Runtime.dll cannot be found,
        /// otherwise NoErrors or BuildFailed with the emit result and bytes.
        /// </summary>
        public static CustomDBItemLibraryBuildResult BuildCustomAssembly(string code, string assemblyName,
                                    List<string>? Files, List<string>? extraLibraries = null, bool useNetCore = true) {
            Microsoft.CodeAnalysis.Emit.EmitResult? result = null;

            string sREfCoreBin = string.Empty;
            // Parse the code into a syntax tree
            SyntaxTree syntaxTree = CSharpSyntaxTree.ParseText(code);

            // Create a list of metadata references
            List<MetadataReference> references = [];

            if (useNetCore == true) {
                // DOTNET_ROOT takes precedence; without it the default "dotnet" folder under
                // Program Files is used.
                string sDotNetFolder = Environment.GetEnvironmentVariable("DOTNET_ROOT") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "dotnet");

                // The reference pack must match the running runtime's version exactly, e.g. 8.0.5
                // looks in packs/Microsoft.NETCore.App.Ref/8.0.5.
                string sVersion = Environment.Version.ToString();

                string refDir = Path.Combine(sDotNetFolder, "packs");   // Get the SDK installation folder
                if (!Directory.Exists(refDir)) {
                    return new CustomDBItemLibraryBuildResult(result, AssemblyBuildErrors.NETSdkNotInstalled);
                }
                refDir = Path.Combine(refDir, "Microsoft.NETCore.App.Ref", sVersion);    // Get the SDK installation folder
                if (!Directory.Exists(refDir)) {
                    return new CustomDBItemLibraryBuildResult(result, AssemblyBuildErrors.NETSdkSpecificVersionNotInstalled);
                }

                refDir = Path.Combine(refDir, "ref");   // Get the SDK ref folder
                DirectoryInfo di = new DirectoryInfo(refDir);
                // Uses the first target-framework folder under ref, e.g. ref/net8.0, and
                // references its System.Runtime.dll.
                sREfCoreBin = Path.Combine(di.EnumerateDirectories().FirstOrDefault()!.FullName, "System.Runtime.dll");
                if (!File.Exists(sREfCoreBin)) {
                    return new CustomDBItemLibraryBuildResult(result, AssemblyBuildErrors.RequiredAssemblyNotFound);
                }
                references.Add(MetadataReference.CreateFromFile(sREfCoreBin));
            }
            else {
                // Mono keeps the facade assemblies in a Facades folder beside mscorlib.
                string frameworkFolder = Path.GetDirectoryName(typeof(object).Assembly.Location)!;
                // Uses System.Runtime.dll beside the core library when present, otherwise the copy
                // in its Facades folder, and also references the core library itself.
                references.Add(MetadataReference.CreateFromFile(File.Exists(Path.Combine(frameworkFolder, "System.Runtime.dll")) ? Path.Combine(frameworkFolder, "System.Runtime.dll") : Path.Combine(frameworkFolder, "Facades", "System.Runtime.dll")));
                references.Add(MetadataReference.CreateFromFile(typeof(object).Assembly.Location));
            }

            // Add extra libraries wich should be referenced
            if (extraLibraries != null) {
                extraLibraries.ForEach(library => {
                    references.Add(MetadataReference.CreateFromFile(library));
                });
            }

            // Create a compilation object
            CSharpCompilation compilation = CSharpCompilation.Create(
                assemblyName,
                [syntaxTree],
                references.ToArray(),
                new CSharpCompilationOptions(
                    outputKind: Microsoft.CodeAnalysis.OutputKind.DynamicallyLinkedLibrary,
                    platform: Platform.AnyCpu
                )
            );

            // Create resource list object
            List<ResourceDescription> resources = Files == null ? [] : Files.Select(file => {
                // Each file is read fully up front; the resource then hands out a stream over
                // those bytes when the emitter asks for it.
                byte[] fileBytes = File.ReadAllBytes(file);
                MemoryStream resourceStream = new MemoryStream(fileBytes);
                return new ResourceDescription(
                    Path.GetFileName(file), // Resource name
                    () => resourceStream,
                    isPublic: true
                );
            }).ToList();

            // Compile to byte array
            byte[]? assemblyBytes = null;
            using (MemoryStream stream = new MemoryStream()) {
                result = compilation.Emit(
                    stream,
                    manifestResources: resources
                );
                // The bytes are taken whatever the outcome; callers check BuildError before using
                // them.
                assemblyBytes = stream.ToArray();
            }

            // Details of a failed build stay in the emit result's diagnostics, returned with the
            // error code.
            AssemblyBuildErrors lbReturn = result.Success
                                        ? AssemblyBuildErrors.NoErrors
                                        : AssemblyBuildErrors.BuildFailed;
            return new CustomDBItemLibraryBuildResult(result, lbReturn, assemblyBytes);
        }
        #endregion
    }
}
