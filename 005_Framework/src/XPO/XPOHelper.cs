/*
 * Static helpers around the XPO data layer. They set up the global data layer and its sessions,
 * read and cache table schemas from the SQL Server provider, and turn XPO database exceptions into
 * localized text. They also load related objects in batches split by exact stored class, and build
 * raw SELECT text with joined display columns and a date-period filter. InitializeDataLayer has to
 * run first: CreateSession returns null until XpoDefault.DataLayer is set, and most other members
 * get their session from it. LoadReferences and LoadCollections call LoadPointedTo, which calls
 * LoadEachClass, which narrows classes through PersistentClasses and StoredClasses.
 */
using DevExpress.Data.Filtering;
using DevExpress.Data.Linq.Helpers;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.DB.Helpers;
using DevExpress.Xpo.Generators;
using DevExpress.Xpo.Helpers;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.Metadata.Helpers;
using Framework.Attributes;
using Framework.Entities.Custom;
using Framework.Enums;
using Framework.Functions;
using Framework.Localization;
using Framework.SQL;
using Microsoft.Data.SqlClient;
using System.Collections;
using System.Data;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Framework.XPO;

public static class XPOHelper
{
    /// <summary>
    /// Shared table-schema cache. GetClassInfoDBTables creates it on first use and appends tables
    /// it has to fetch; callers can also replace it through the public setter.
    /// </summary>
    public static List<DevExpress.Xpo.DB.DBTable> DatabaseSchema { get; set; }

    /// <summary>
    /// Builds the name path from the root down to the record by recursing through ParentId, joined
    /// with " \ ". For example, record 7 "C" with parent 3 "B", whose parent 1 "A" has no parent,
    /// gives "A \ B \ C". The result is null when the key is not found or the object is not a
    /// GenericTreeDBItem.
    /// </summary>
    public static string GetGenericDBItemFullName (Session session, System.Type type, int recordId)
    {
        GenericTreeDBItem row = session.GetObjectByKey (type, recordId) as GenericTreeDBItem;
        string fullName = row?.Name;

        if (row != null)
        {
            // A parent that cannot be loaded returns null, which concatenates as empty, so the
            // result then starts with " \ ".
            if (row.ParentId != null) fullName = GetGenericDBItemFullName (session, type, row.ParentId.Value) + " \\ " + row.Name;
        }

        return fullName;
    }

    /// <summary>
    /// Collects table definitions for every dictionary class that has a table name, asking the
    /// provider once per distinct name. The data layer must be a ThreadSafeDataLayer over an
    /// MSSqlConnectionProvider; otherwise an as-cast yields null and the next member access throws.
    /// </summary>
    public static List<DBTable> GetDatabaseSchema ()
    {
        List<DBTable> rtn = new List<DBTable> ();

        Session session = CreateSession ();
        ThreadSafeDataLayer layer = session.DataLayer as ThreadSafeDataLayer;
        MSSqlConnectionProvider provider = layer.ConnectionProvider as MSSqlConnectionProvider;

        session
            .Dictionary.Classes.Cast<XPClassInfo> ()
            .Where (ci => !string.IsNullOrEmpty (ci.TableName))
            .ToList ()
            .ForEach (classInfo =>
            {
                // Several classes can map to the same table, so a name already collected is not
                // fetched again; this keeps each table in the list once.
                if (rtn.FirstOrDefault (t => t.Name == classInfo.TableName) == null)
                    rtn.AddRange (provider.GetStorageTables (classInfo.TableName).ToList ());
            });

        return rtn;
    }

    /// <summary>
    /// Single-class form with no duplicate check. GetClassInfoDBTables uses it to fill the cache on
    /// a miss.
    /// </summary>
    public static List<DBTable> GetDatabaseSchema (XPClassInfo classInfo)
    {
        List<DBTable> rtn = new List<DBTable> ();
        Session session = CreateSession ();
        ThreadSafeDataLayer layer = session.DataLayer as ThreadSafeDataLayer;
        MSSqlConnectionProvider provider = layer.ConnectionProvider as MSSqlConnectionProvider;

        rtn.AddRange (provider.GetStorageTables (classInfo.TableName).ToList ());

        return rtn;
    }

    /// <summary>
    /// Known XPO exception types become localized text plus the type name in parentheses, e.g.
    /// "&lt;locking text&gt; (LockingException)". Any other exception returns its own Message with
    /// no suffix. The checks use "is", so a derived exception matches the first listed base type it
    /// inherits from.
    /// </summary>
    public static string GetXpoErrorFriendlyMessage (Exception exception)
    {
        string rtn = "";
        if (exception is DevExpress.Xpo.DB.Exceptions.ConstraintViolationException)
            rtn = Localization.Exceptions.ConstraintViolationException;
        else if (exception is DevExpress.Xpo.DB.Exceptions.LockingException)
            rtn = Localization.Exceptions.LockingException;
        else if (exception is DevExpress.Xpo.DB.Exceptions.PropertyTypeMappingMissingException)
            rtn = Localization.Exceptions.PropertyTypeMappingMissingException;
        else if (exception is DevExpress.Xpo.DB.Exceptions.SchemaCorrectionNeededException)
            rtn = Localization.Exceptions.SchemaCorrectionNeededException;
        else if (exception is DevExpress.Xpo.DB.Exceptions.SqlExecutionErrorException)
            rtn = Localization.Exceptions.SqlExecutionErrorException;
        else if (exception is DevExpress.Xpo.DB.Exceptions.UnableToCreateDBObjectException)
            rtn = Localization.Exceptions.UnableToCreateDBObjectException;
        else if (exception is DevExpress.Xpo.DB.Exceptions.UnableToOpenDatabaseException)
            rtn = Localization.Exceptions.UnableToOpenDatabaseException;
        else
            return exception.Message;

        rtn += " (" + exception.GetType ().Name + ")";

        return rtn;
    }

    /// <summary>
    /// Sets a process-wide static flag, so the reflection check is off for every class XPO reflects
    /// afterwards, not just one dictionary.
    /// </summary>
    public static void SuppressMemberInheritanceCheck ()
    {
        ReflectionClassInfo.SuppressSuspiciousMemberInheritanceCheck = true;
    }

    /// <summary>
    /// Also a process-wide static flag, affecting every SimpleDataLayer in the process.
    /// </summary>
    public static void SuppressThreadSafetyCheck ()
    {
        SimpleDataLayer.SuppressReentrancyAndThreadSafetyCheck = true;
    }

    /// <summary>
    /// Builds the global data layer. It gathers the local assemblies plus the calling assembly,
    /// builds the dictionary's schema from them and, unless safeMode, lets CustomDBItemHelper
    /// extend the dictionary before the layer is created. XpoDefault.DataLayer must be set before
    /// CreateSession, which returns null without it.
    /// </summary>
    public static void InitializeDataLayer (string connectionString, bool safeMode)
    {
        SuppressMemberInheritanceCheck ();
        SuppressThreadSafetyCheck ();

        ReflectionDictionary reflectionDictionary = new ReflectionDictionary ();

        List<Assembly> assemblies = ReflectionFunctions.GetLocalAssemblies ();
        // GetCallingAssembly is the assembly of the method that called InitializeDataLayer, so its
        // persistent classes are registered even if GetLocalAssemblies leaves it out; the Contains
        // check avoids adding it twice.
        Assembly assembly = Assembly.GetCallingAssembly ();
        if (!assemblies.Contains (assembly)) assemblies.Add (assembly);

        reflectionDictionary.GetDataStoreSchema (assemblies);
        if (!safeMode)
        {
            CustomDBItemHelper.InitializeEntities (connectionString, reflectionDictionary);
        }

        // SchemaAlreadyExists tells XPO not to create or alter tables, so the database must
        // already match the dictionary.
        IDataStore dataStore = XpoDefault.GetConnectionProvider (connectionString, DevExpress.Xpo.DB.AutoCreateOption.SchemaAlreadyExists);
        XpoDefault.DataLayer = new ThreadSafeDataLayer (reflectionDictionary, dataStore);
        XpoDefault.Session = CreateSession ();
        // With modification tracking on, XPO records which properties changed, so saves can write
        // only those columns.
        XpoDefault.TrackPropertiesModifications = true;
    }

    // Converts the criteria operator to an SQL query string
    public static string GetSqlForClass (this Session session,
                                                     System.Type type,
                                                     CriteriaOperator filter)
    {
        // A session connected to an object layer has no DataLayer and therefore no provider that
        // can format SQL.
        if (session.DataLayer == null)
        {
            throw new InvalidOperationException ("Cannot access a connection provider object because the current Session is connected to IObjectLayer.");
        }

        // Only a provider implementing ISqlGeneratorFormatter can render the statement; the
        // as-cast gives null for any other provider.
        var sqlGeneratorFormatter = (session.DataLayer as BaseDataLayer).ConnectionProvider as ISqlGeneratorFormatter;
        if (sqlGeneratorFormatter == null)
        {
            throw new InvalidOperationException ("The connection provider does not generate SQL");
        }

        var sqlGeneratorWithParameters = new SelectSqlGenerator (sqlGeneratorFormatter);

        var criteriaPatcher = new CollectionCriteriaPatcher (false, session.TypesManager);

        XPClassInfo classInfo = session.GetClassInfo (type);

        var properties = new CriteriaOperatorCollection ();
        // Every persistent or aliased member goes into the select list, each expanded through
        // PersistentCriterionExpander so an aliased member becomes its underlying expression.
        foreach (XPMemberInfo member in classInfo.Members)
        {
            if (member.IsPersistent || member.IsAliased)
            {
                CriteriaOperator property = new OperandProperty (member.Name);
                var expanded = PersistentCriterionExpander.ExpandToValue (session, classInfo, property, false);
                properties.Add (expanded.ExpandedCriteria);
            }
        }

        // The filter gets the same expansion, so aliased members in it refer to stored columns.
        var expandedFilter = PersistentCriterionExpander.ExpandToValue (session, classInfo, filter, false);

        var selectStatement = ClientSelectSqlGenerator.GenerateSelect (classInfo,
            expandedFilter.ExpandedCriteria, properties, new SortingCollection (), null, null, criteriaPatcher, 0);

        // Only the SQL text is returned; the query's parameter values are dropped, so the text
        // holds parameter placeholders rather than the filter's values.
        return sqlGeneratorWithParameters.GenerateSql (selectStatement).Sql;
    }

    public static CriteriaOperator GlobalCriteria (System.Type dbItemType, CriteriaOperator criteria = null)
    {
        return criteria;
    }

    /// <summary>
    /// Each call creates a new DBItemSession over the shared data layer, so objects loaded through
    /// two calls belong to different sessions.
    /// </summary>
    public static DBItemSession CreateSession ()
    {
        if (XpoDefault.DataLayer == null) return null;
        return new DBItemSession (XpoDefault.DataLayer);
    }

    /// <summary>
    /// Gets the runtime type by creating an instance in a fresh session; it throws when no data
    /// layer exists, because CreateSession then returns null.
    /// </summary>
    public static Type GetTypeFromClassInfo (XPClassInfo classInfo)
    {
        return classInfo.CreateObject (CreateSession ()).GetType ();
    }

    public static List<XPCollection> LoadEachClass (Session session, System.Type type, CriteriaOperator criteria)
    {
        return LoadEachClass (session, session.GetClassInfo (type), criteria);
    }

    /// <summary>
    /// Loads the objects that match criteria, split into one collection per concrete class. If at
    /// most one concrete persistent class is assignable to baseInfo, a single collection over
    /// baseInfo is loaded. Otherwise only classes with an XPObjectType row are queried, each
    /// limited to its exact type. For example, base Animal with stored Dog and Cat gives two
    /// collections, and a Bird class with no XPObjectType row gives none.
    /// </summary>
    public static List<XPCollection> LoadEachClass (Session session, XPClassInfo baseInfo, CriteriaOperator criteria)
    {
        List<XPClassInfo> persistentClasses = PersistentClasses (session, baseInfo);
        List<XPCollection> rtn = new List<XPCollection> ();
        
        if (persistentClasses.Count <= 1)
        {
            XPCollection collection = new XPCollection (session, baseInfo, criteria);
            collection.Load (); rtn.Add (collection);
            return rtn;
        }

        foreach (XPClassInfo storedClass in StoredClasses (session, persistentClasses))
        {     
            // IsExactType matches rows whose stored type is exactly storedClass and not a
            // subclass, so each object lands in one collection only. When criteria is null, And
            // yields only this type filter.
            CriteriaOperator excludeAbstract = CriteriaOperator.Parse("IsExactType(This, ?)", storedClass.FullName);
            XPCollection collection = new XPCollection (session, storedClass, CriteriaOperator.And (criteria, excludeAbstract));
            collection.Load (); rtn.Add (collection);
        }

        return rtn;
    }

    /// <summary>
    /// Returns the non-abstract persistent classes assignable to baseInfo, including baseInfo
    /// itself. A class with a null ClassType fails the "== false" test and is left out.
    /// </summary>
    private static List<XPClassInfo> PersistentClasses (Session session, XPClassInfo baseInfo)
    {
        return session.Dictionary.Classes.Cast<XPClassInfo> ()
                        .Where (c => c.IsPersistent && c.ClassType?.IsAbstract == false && c.IsAssignableTo (baseInfo))
                        .ToList ();
    }

    // Cached for OID - Type resolution, keyed by session instance.
    private static readonly ConditionalWeakTable<Session, HashSet<string>> _storedTypes = new ();
    
    /// <summary>
    /// Reads the type names once per session from XPObjectType and caches them in the weak table,
    /// so types registered later in that session are not seen. The cache entry lives only as long
    /// as the session. Classes with no row, meaning types never stored, are dropped.
    /// </summary>
    private static List<XPClassInfo> StoredClasses (Session session, List<XPClassInfo> classes)
    {
        var stored = _storedTypes.GetValue (session, s =>
            new XPCollection<XPObjectType> (s)
                .Select (t => t.TypeName)
                .ToHashSet ());

        return classes.Where (c => stored.Contains (c.FullName)).ToList ();
    }

    /// <summary>
    /// Loads the objects referenced by rows of type that match criteria. When type has several
    /// concrete classes, it also loads each stored descendant class other than info itself, limited
    /// to its exact type. Rows of exactly info's own class are never added here.
    /// </summary>
    public static List<XPCollection> LoadReferences (Session session, System.Type type, CriteriaOperator criteria)
    {
        XPClassInfo info = session.GetClassInfo (type);
        var rtn = LoadPointedTo (session, info, criteria);

        var persistent = PersistentClasses (session, info);
        if (persistent.Count > 1)
        {
            foreach (XPClassInfo storedClass in StoredClasses (session, persistent).Where (c => c != info))
            {
                XPCollection collection = new XPCollection (
                    session, storedClass, CriteriaOperator.And (criteria, CriteriaOperator.Parse("IsExactType(This, ?)", storedClass.FullName))
                );
                collection.Load (); rtn.Add (collection);
            }
        }

        return rtn;
    }

    /// <summary>
    /// For each named member that is an association list with a partner reference, loads the
    /// children whose parent matches criteria, then the objects those children reference. It then
    /// prefetches the children into rows so the collections are filled without further queries.
    /// Names that are not found, or are not associations, are skipped.
    /// </summary>
    public static List<XPCollection> LoadCollections (Session session, System.Type type, CriteriaOperator criteria, IEnumerable rows, IEnumerable<string> collections)
    {
        var rtn = new List<XPCollection> ();
        XPClassInfo classInfo = session.GetClassInfo (type);

        foreach (var item in collections)
        {
            XPMemberInfo info = classInfo.FindMember (item);
            XPMemberInfo partner = info?.GetAssociatedMember ();
            if(info != null && info.IsAssociationList && partner != null)
            {
                var item2 = info.CollectionElementType;
                var idKey = classInfo.KeyProperty.Name;
                // With criteria, a child matches when a parent row, joined on parent key = child's
                // partner key (^ is the outer child), also meets criteria. For example,
                // Order.Lines with partner Line.Order and key Oid gives [<Order>][Oid =
                // ^.Order.Oid And criteria]. Without criteria, every child whose partner is not
                // null is loaded.
                CriteriaOperator target = criteria != null ? new JoinOperand (classInfo.FullName,
                    CriteriaOperator.And (
                        new BinaryOperator (
                            new OperandProperty (idKey),
                            new OperandProperty ($"^.{partner.Name}.{idKey}")),
                    criteria
                )) : new NotOperator (new NullOperator (partner.Name));

                // Passing partner as skip stops LoadPointedTo from following the child's back
                // reference to the parent it already came from.
                rtn.AddRange (LoadPointedTo (session, item2, target, partner));
                var collection = new XPCollection (session, item2, target);
                collection.Load (); rtn.Add (collection);
                // PreFetch hands the loaded children to each object in rows for the member info,
                // so reading that collection later does not query per row.
                session.PreFetch (rows, info, collection);
            }
        }
        
        return rtn;
    }

    // The purpose of this function is load all objects pointed to without
    // autoloading the entire database starting at classInfo.
    private static List<XPCollection> LoadPointedTo (Session session, XPClassInfo classInfo, CriteriaOperator criteria, XPMemberInfo skip = null)
    {
        var rtn = new List<XPCollection> ();
        // Reference targets that are GenericDBItem lookups, and XPObjectType, are left out of the
        // batch loading below.
        var lookup = session.GetClassInfo (typeof (GenericDBItem));
        var objectType = session.GetClassInfo (typeof (XPObjectType));

        // Collects reference properties of classInfo and its concrete descendants. Each member is
        // paired with the class to join on: its owner when the owner derives from classInfo, else
        // classInfo for members inherited from a base. Delayed members, the skip member and
        // non-persistent targets are excluded. Members are deduplicated and grouped by target
        // class.
        var reverseReferences = PersistentClasses (session, classInfo).Prepend (classInfo).Distinct ()
            .SelectMany (c => c.PersistentProperties.Cast<XPMemberInfo> ()
                .Select (m => (c: m.Owner.IsAssignableTo (classInfo) ? m.Owner : classInfo, m)))
            .Where (m => m.m.ReferenceType != null && !m.m.IsDelayed && m.m != skip
                && m.m.ReferenceType.IsPersistent && !m.m.ReferenceType.IsAssignableTo (lookup)
                && m.m.ReferenceType != objectType)
            .DistinctBy (m => m.m)
            .GroupBy (m => m.m.ReferenceType);

        // Each target class gets one OR of joins, one per referencing member. For Customer
        // referenced by Order.Customer and Order.BillTo: [<Order>][Customer.Oid = ^.Oid And
        // criteria] Or [<Order>][BillTo.Oid = ^.Oid And criteria]. The ^ here is the target row,
        // and a null criteria leaves only the key match.
        foreach (var reference in reverseReferences)
        {
            var key = reference.Key.KeyProperty.Name;
            var criteriaCollection = reference
                .Select (m => new JoinOperand (m.c.FullName,
                    CriteriaOperator.And (
                        new BinaryOperator (
                            new OperandProperty (m.m.Name + "." + key),
                            new OperandProperty ("^." + key)),
                        criteria
                    )));

            rtn.AddRange (
                LoadEachClass (session, reference.Key, CriteriaOperator.Or (criteriaCollection))
            );
        }

        return rtn;
    }

    public static List<Type> GetChildTypes(System.Type type)
    {
        // Returns only direct subclasses declared in the same assembly as type; grandchildren are
        // not included.
        return type.Assembly.GetTypes ().Where (t => t.BaseType == type).ToList ();
    }


    /// <summary>
    /// Returns the members of type ordered by PropertySettingsAttribute.VisibleIndex (999 when
    /// absent), keeping only those with a non-empty caption. The attribute match is on exact type,
    /// so a subclass of PropertySettingsAttribute counts as absent. OrderBy is stable, so ties keep
    /// dictionary order.
    /// </summary>
    public static List<XPMemberInfo> GetColumns(System.Type type, IDBItemSession session = null)
    {
        List<XPMemberInfo> rtn = new List<XPMemberInfo> ();
        if (session == null) session = CreateSession ();

        List<XPMemberInfo> members = session.GetClassInfo(type).Members.Cast<XPMemberInfo> ()
                .OrderBy (p => p.Attributes.FirstOrDefault (a => a.GetType () == typeof (PropertySettingsAttribute)) is PropertySettingsAttribute psa ? psa.VisibleIndex : 999)
                .ToList ();

        members.ForEach (member =>
        {
            string caption = string.Empty;
            var prop = type.GetProperty(member.Name);

            // A member with no CLR property of that name is looked up among the custom columns;
            // its DisplayText serves as caption.
            if (prop == null)
            {
                CustomDBItemColumn column = CustomDBItemHelper.GetCustomColumns (type, session).FirstOrDefault(c => c.Name == member.Name);
                if (column != null) caption = column.DisplayText;
            } 
            else
            {
                caption = prop.GetCaption ();
            }

            if (!string.IsNullOrEmpty (caption)) rtn.Add (member);
        });

        return rtn;
    }
  

    /// <summary>
    /// Looks up the column by the member's MappingField, not its property name, in the first cached
    /// table. The result is null when the name is not a persistent property, or when no table or
    /// column matches.
    /// </summary>
    public static DBColumn GetColumnInfo(XPClassInfo classInfo, string columnName)
    {
        DBColumn rtn = null;
        var tables = GetClassInfoDBTables(classInfo);
        XPMemberInfo memberInfo = classInfo.PersistentProperties.Cast<XPMemberInfo> ().FirstOrDefault (p => p.Name == columnName);
        if (memberInfo != null) rtn = tables.FirstOrDefault ()?.Columns.FirstOrDefault (c => c.Name == memberInfo.MappingField);
        return rtn;
    }

    public static List<DevExpress.Xpo.DB.DBTable> GetClassInfoDBTables(XPClassInfo classInfo)
    {
        if (DatabaseSchema == null) DatabaseSchema = new List<DevExpress.Xpo.DB.DBTable> ();

        var rtn = DatabaseSchema.Where (t => t.Name == classInfo.TableName).ToList ();

        // An empty result is not cached, so a table the provider cannot find is requested again on
        // every call.
        if (rtn.Count == 0)
        {
            rtn = GetDatabaseSchema (classInfo);
            DatabaseSchema.AddRange (rtn);
        }

        return rtn;
    }


    public static string GetQuery (System.Type type, Period period, (DateTime start, DateTime end)? custom = null)
    {
        return GetQuery (CreateSession().GetClassInfo (type), period, custom);
    }

    /// <summary>
    /// Builds SELECT text for the class's table. References to BaseDBItem classes become LEFT OUTER
    /// JOINs that show the target's display field. A tree item's null ParentId becomes 0. An
    /// ObjectType filter and the period criteria go into the WHERE clause.
    /// </summary>
    public static string GetQuery (XPClassInfo classInfo, Period period, (DateTime start, DateTime end)? custom = null)
    {
        List<string> columns = new List<string> ();
        List<string> joins = new List<string> ();
        List<string> criteria = new List<string> ();

        var session = CreateSession ();

        string tableName = classInfo.TableName;
        // TableName is expected as "schema.table"; "dbo.Customer" gives alias "Customer". A name
        // without a dot makes [1] throw.
        string tableNameAlias = classInfo.TableName.Split ('.', StringSplitOptions.None)[1];

        columns.Add ($"{tableNameAlias}.{classInfo.KeyProperty.Name} AS {classInfo.KeyProperty.Name}");

        classInfo.PersistentProperties.Cast<XPMemberInfo> ().ToList ()
            .ForEach (property =>
            {
                if (property.MemberType.IsSubclassOf (typeof (BaseDBItem)))
                {
                    XPClassInfo propertyClassInfo = session.GetClassInfo (property.MemberType);
                    string propertyClassInfoTable = propertyClassInfo.TableName;
                    // The property name is appended so two references to one table get distinct
                    // aliases, e.g. Customer_BillTo and Customer_ShipTo.
                    string propertyClassInfoTableAlias = propertyClassInfoTable.Split ('.', StringSplitOptions.None)[1] + "_" + property.Name;
                    string propertyClassInfoKey = propertyClassInfo.KeyProperty.MappingField;
                    string propertyClassInfoDisplayField = GetClassInfoDisplayFieldName (propertyClassInfo);

                    string propertyName = property.Name;

                    PropertySettingsAttribute attribute = classInfo.ClassType.GetProperty (property.Name)?.GetCustomAttribute<PropertySettingsAttribute>();

                    // PropertySettingsAttribute.NameFieldName supplies the output column name for
                    // the joined display field when present.
                    if (attribute != null) propertyName = attribute.NameFieldName;

                    columns.Add ($"{propertyClassInfoTableAlias}.{propertyClassInfoDisplayField} AS {propertyName}");
                    joins.Add ($"LEFT OUTER JOIN {propertyClassInfoTable} {propertyClassInfoTableAlias} ON {tableNameAlias}.{property.Name} = {propertyClassInfoTableAlias}.{propertyClassInfoKey}");
                }
                else if (classInfo.ClassType.IsSubclassOf (typeof (GenericTreeDBItem)) && property.Name == "ParentId")
                {
                    columns.Add ($"ISNULL({tableNameAlias}.{property.Name}, 0) AS {property.Name}");
                }
                else
                {
                    columns.Add ($"{tableNameAlias}.{property.Name} AS {property.Name}");
                }
            });

        // The ObjectType filter limits a table shared by several classes to rows of this exact
        // class.
        int? objectType = GetClassInfoObjectType(classInfo);
        if(objectType != null)
            criteria.Add ($"{tableNameAlias}.ObjectType = {objectType}");
        criteria.AddRange (GetPeriodCriteria (classInfo, session, period, custom));

        string lineBreak = Environment.NewLine;
        string tab = "\t";

        // Shape: "SELECT cols", then "FROM table alias", then each join on its own tab-indented
        // line, then "WHERE a AND b" only if any criteria exist.
        return $@"SELECT {string.Join (", ", columns)} {lineBreak}FROM {tableName} {tableNameAlias} {lineBreak}{tab}{string.Join (lineBreak + tab, joins)} {lineBreak}" + $"{(criteria.Any () ? "WHERE " + string.Join (" AND ", criteria) : "")}";
    }

    /// <summary>
    /// Returns two comparison strings on the class's period property, or an empty list when it has
    /// none. Any Period not listed, and Custom with no range, keeps (today, today), both at
    /// midnight.
    /// </summary>
    private static List<string> GetPeriodCriteria (XPClassInfo classInfo, IDBItemSession session, Period userPeriod, (DateTime start, DateTime end)? custom = null)
    {
        List<string> rtn = new ();

        XPMemberInfo periodProperty = classInfo.ClassType.GetPeriodProperty (session);
        if (periodProperty == null) return rtn;

        DateTime startDate = DateTime.MinValue;
        DateTime endDate = DateTime.Today;
        (DateTime Start, DateTime End) thisPeriod = (DateTime.Today, DateTime.Today);

        switch (userPeriod)
        {
            case Period.CurrentWeek:
                thisPeriod = DateFunctions.GetCurrentWeek (DateTime.Today);
                break;

            case Period.LastWeek:
                thisPeriod = DateFunctions.GetLastWeek (DateTime.Today);
                break;

            case Period.CurrentMonth:
                thisPeriod = DateFunctions.GetCurrentMonth (DateTime.Today);
                break;

            case Period.LastMonth:
                thisPeriod = DateFunctions.GetLastMonth (DateTime.Today);
                break;

            case Period.CurrentYear:
                thisPeriod = DateFunctions.GetCurrectYear (DateTime.Today);
                break;

            case Period.LastYear:
                thisPeriod = DateFunctions.GetLastYear (DateTime.Today);
                break;

            case Period.Custom:
                if (custom != null)
                {
                    // Custom dates are cut to midnight, and the end becomes the last second of its
                    // day: end day D gives D + 1 day − 1 second, i.e. D 23:59:59, so the whole end
                    // day is included.
                    DateTime start = custom.Value.start.Date;
                    DateTime end = custom.Value.end.Date;
                    end = end.AddDays (1);
                    thisPeriod = (start, end.AddSeconds (-1));
                }
                break;

            default:
                break;
        }

        // CriteriaOperator text delimits date constants with '#'. Replacing every '#' with a quote
        // turns them into SQL string literals.
        rtn.Add (CriteriaOperator.Parse ($"{periodProperty.Name} >= ?", thisPeriod.Start).ToString ().Replace ('#', '\''));
        rtn.Add (CriteriaOperator.Parse ($"{periodProperty.Name} <= ?", thisPeriod.End).ToString ().Replace ('#', '\''));

        return rtn;
    }

    /// <summary>
    /// Returns the XPObjectType OID of the class when its table has an ObjectType column. The
    /// result is null otherwise, or when no row matches, since "as int?" turns a null scalar into
    /// null.
    /// </summary>
    private static int? GetClassInfoObjectType(XPClassInfo classInfo)
    {
        if (!SqlHelper.ColumnExists(classInfo.TableName, "ObjectType")) return null;

        return CreateSession ().ExecuteScalar ($"SELECT OID " +
            $"FROM dbo.XPObjectType " +
            $"WHERE TypeName = '{classInfo.ClassType.FullName}'") as int?;
    }

    /// <summary>
    /// Picks the column to show for a referenced class. GenericDBItem subclasses use "Name";
    /// otherwise ClassSettingsAttribute.DisplayPropertyName is taken. The fallbacks are the first
    /// string property's mapping field, then the key's mapping field.
    /// </summary>
    private static string GetClassInfoDisplayFieldName(XPClassInfo classInfo)
    {
        string rtn = "";

        if (classInfo.ClassType.IsSubclassOf (typeof (GenericDBItem)))
        {
            rtn = "Name";
        }
        else
        {
            ClassSettingsAttribute attribute = classInfo.ClassType.GetCustomAttribute<ClassSettingsAttribute> ();
            rtn= attribute?.DisplayPropertyName;
        }

        if (string.IsNullOrEmpty (rtn))
            rtn = classInfo.PersistentProperties.Cast<XPMemberInfo> ().FirstOrDefault (p => p.MemberType == typeof (string))?.MappingField;

        if (string.IsNullOrEmpty(rtn))
            rtn = classInfo.KeyProperty.MappingField;

        return rtn;
    }


    /// <summary>
    /// Opens a new connection from GlobalVariables.ConnectionString synchronously and runs Fill on
    /// the thread pool. The connection is disposed only after the awaited fill ends, and a query
    /// with no rows still returns its columns.
    /// </summary>
    public static async Task<DataTable> ExecuteQueryAsync(string query)
    {
        DataTable rtn = new DataTable ();
        using (SqlConnection conn = new SqlConnection (GlobalVariables.ConnectionString))
        {
            conn.Open ();

            using (SqlCommand cmd = new SqlCommand (query, conn))
            {
                using (var adapter = new SqlDataAdapter (cmd))
                {
                    await Task.Run (() => adapter.Fill (rtn));
                }
            }
        }
        return rtn;
    }

    /// <summary>
    /// Lists BaseDBItem subclasses with a non-empty Persistent MapTo and no MapInheritance
    /// attribute, sorted by DisplayName. An assembly whose GetTypes throws contributes nothing,
    /// since the empty catch drops it entirely.
    /// </summary>
    public static List<DBItemType> GetBasePersistentTypes ()
    {
        List<DBItemType> rtn = new List<DBItemType> ();

        ReflectionFunctions.GetLocalAssemblies ().ForEach (assembly =>
        {
            try
            {
                assembly.GetTypes()
                    .Where (t => t.IsSubclassOf (typeof (BaseDBItem)) && !string.IsNullOrEmpty(t.GetAttribute<PersistentAttribute> ()?.MapTo) && t.GetAttribute<MapInheritanceAttribute> () == null)
                    .ToList ()
                    .ForEach (type =>
                    {
                        rtn.Add (new DBItemType(type));
                    });
            }
            catch
            {
            }
        });

        return rtn.OrderBy (t => t.DisplayName).ToList ();
    }

    /// <summary>
    /// Like GetBasePersistentTypes, but includes every BaseDBItem subclass with any Persistent
    /// attribute, inherited mappings too.
    /// </summary>
    public static List<DBItemType> GetPersistentTypes ()
    {
        List<DBItemType> rtn = new List<DBItemType> ();

        ReflectionFunctions.GetLocalAssemblies ().ForEach (assembly =>
        {
            try
            {
                assembly.GetTypes()
                    .Where (t => t.IsSubclassOf (typeof (BaseDBItem)) && t.GetAttribute<PersistentAttribute> () != null)
                    .ToList ()
                    .ForEach (type =>
                    {
                        rtn.Add (new DBItemType(type));
                    });
            }
            catch
            {
            }
        });

        return rtn.OrderBy (t => t.DisplayName).ToList ();
    }


    public static TDBItem GetExistingRecord<TDBItem> (Guid? rowGuid, Session session) where TDBItem : BaseDBItem
    {
        // A null guid gives null without querying.
        if (rowGuid == null) return default (TDBItem);
        return GetExistingRecord<TDBItem> ("RowGuid", rowGuid, session);
    }

    public static TDBItem GetExistingRecord<TDBItem> (string fieldName, object value, Session session) where TDBItem : BaseDBItem
    {
        // fieldName becomes part of the criteria text while value is passed as a parameter.
        // FindObject returns null when nothing matches.
        return session.FindObject<TDBItem> (DevExpress.Data.Filtering.CriteriaOperator.Parse (fieldName + " = ? ", value));
    }

    public static MemberInfo GetMemberInfo (string fieldname, System.Type type, BindingFlags flags = BindingFlags.Default)
    {
        MemberInfo rtn = ReflectionFunctions.GetProperty (fieldname, type, flags);
        // The field lookup replaces Default with instance public and non-public flags, while the
        // property lookup receives flags unchanged.
        if (rtn == null) rtn = ReflectionFunctions.GetField(fieldname, type, flags == BindingFlags.Default ? BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic : flags);
        return rtn;
    }
}
