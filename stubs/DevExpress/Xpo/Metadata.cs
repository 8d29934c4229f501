// Stand-in for DevExpress.Xpo.Metadata: class and member info built from persistent classes and their attributes.
using System.Collections;
using System.Reflection;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;

namespace DevExpress.Xpo.Metadata.Helpers
{
    public interface IXPDictionaryProvider { XPDictionary Dictionary { get; } }
}

namespace DevExpress.Xpo.Metadata
{
    public abstract class XPDictionary
    {
        internal readonly Dictionary<Type, XPClassInfo> ByType = new();
        internal readonly List<XPClassInfo> All = new();
        internal readonly object Sync = new();

        public ICollection Classes { get { lock (Sync) return All.ToList(); } }

        public XPClassInfo GetClassInfo(Type classType)
        {
            if (classType == null) return null;
            lock (Sync)
            {
                if (ByType.TryGetValue(classType, out var ci)) return ci;
                var baseInfo = classType.BaseType != null && typeof(IXPSimpleObject).IsAssignableFrom(classType.BaseType) ? GetClassInfo(classType.BaseType) : null;
                if (ByType.TryGetValue(classType, out ci)) return ci;
                ci = new ReflectionClassInfo(this, classType, baseInfo);
                ByType[classType] = ci; All.Add(ci);
                ci.LoadMembers();
                return ci;
            }
        }
        public XPClassInfo GetClassInfo(object theObject) => theObject is IXPSimpleObject s ? s.ClassInfo : GetClassInfo(theObject?.GetType());
        /// <summary>
        /// The assembly name is ignored in this stub, and the class is found by its name alone
        /// among the known classes and then the loaded assemblies, unlike XPO, which resolves the
        /// class within the named assembly.
        /// </summary>
        public XPClassInfo GetClassInfo(string assemblyName, string className) => QueryClassInfoByName(className);
        public XPClassInfo QueryClassInfo(Type classType) => GetClassInfo(classType);

        internal XPClassInfo QueryClassInfoByName(string name)
        {
            lock (Sync)
            {
                var ci = All.FirstOrDefault(c => c.FullName == name) ?? All.FirstOrDefault(c => c.ClassType?.Name == name || c.FullName.EndsWith("." + name));
                if (ci != null) return ci;
            }
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = null;
                try { t = asm.GetType(name, false); } catch { }
                if (t != null && typeof(IXPSimpleObject).IsAssignableFrom(t)) return GetClassInfo(t);
            }
            return null;
        }

        public XPClassInfo CreateClass(XPClassInfo baseClassInfo, string className, params Attribute[] attributes)
        {
            lock (Sync)
            {
                var ci = new XPClassInfo(this, null, baseClassInfo, className, attributes);
                All.Add(ci);
                return ci;
            }
        }
        public XPClassInfo CreateClass(string className, params Attribute[] attributes) => CreateClass(null, className, attributes);

        public DBTable[] GetDataStoreSchema(params Type[] types)
        {
            foreach (var t in types) GetClassInfo(t);
            return SchemaBuilder.BuildTables(this);
        }
        public DBTable[] GetDataStoreSchema(params Assembly[] assemblies) => GetDataStoreSchema((IEnumerable<Assembly>)assemblies);
        public DBTable[] GetDataStoreSchema(IEnumerable<Assembly> assemblies)
        {
            foreach (var asm in assemblies)
            {
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var t in types)
                    if (t.IsClass && !t.IsGenericTypeDefinition && typeof(IXPSimpleObject).IsAssignableFrom(t)) GetClassInfo(t);
            }
            return SchemaBuilder.BuildTables(this);
        }
        /// <summary>
        /// The classes argument is ignored in this stub, and tables are built for every class the
        /// dictionary already holds, unlike XPO, which builds the schema from the given classes.
        /// </summary>
        public DBTable[] GetDataStoreSchema(params XPClassInfo[] classes) => SchemaBuilder.BuildTables(this);
    }

    public class ReflectionDictionary : XPDictionary
    {
        public ReflectionDictionary() { GetClassInfo(typeof(XPObjectType)); }
    }

    public class XPClassInfo
    {
        readonly List<Attribute> _attributes;
        internal readonly List<XPMemberInfo> Own = new();
        XPMemberInfo _key; bool _keySearched;

        internal XPClassInfo(XPDictionary dictionary, Type type, XPClassInfo baseClass, string name, IEnumerable<Attribute> attributes)
        {
            Dictionary = dictionary; ClassType = type; BaseClass = baseClass;
            FullName = type?.FullName ?? name;
            _attributes = (attributes ?? Enumerable.Empty<Attribute>()).ToList();
        }

        public XPDictionary Dictionary { get; }
        public virtual Type ClassType { get; }
        public string FullName { get; }
        public string ClassName => FullName.Substring(FullName.LastIndexOf('.') + 1);
        public string AssemblyName => ClassType?.Assembly.GetName().Name ?? string.Empty;
        public XPClassInfo BaseClass { get; }
        public IEnumerable<Attribute> Attributes => _attributes;
        public void AddAttribute(Attribute attribute) => _attributes.Add(attribute);
        public Attribute FindAttributeInfo(Type attributeType) => _attributes.FirstOrDefault(attributeType.IsInstanceOfType);
        public bool HasAttribute(Type attributeType) => FindAttributeInfo(attributeType) != null;

        public bool IsPersistent => !HasAttribute(typeof(NonPersistentAttribute)) && (ClassType == null || !ClassType.IsGenericTypeDefinition) && IsXpoClass;
        bool IsXpoClass => ClassType == null || typeof(IXPSimpleObject).IsAssignableFrom(ClassType);
        public bool IsAbstract => ClassType?.IsAbstract ?? false;
        public XPClassInfo PersistentBaseClass { get { for (var b = BaseClass; b != null; b = b.BaseClass) if (b.IsPersistent) return b; return null; } }
        public MapInheritanceType TableMapType => PersistentBaseClass != null && (FindAttributeInfo(typeof(MapInheritanceAttribute)) as MapInheritanceAttribute)?.MapType == MapInheritanceType.ParentTable ? MapInheritanceType.ParentTable : MapInheritanceType.OwnTable;

        /// <summary>The class whose table holds this class's own columns.</summary>
        internal XPClassInfo TableOwner
        {
            get { var c = this; while (c.IsPersistent && c.TableMapType == MapInheritanceType.ParentTable) c = c.PersistentBaseClass; return c; }
        }
        internal XPClassInfo RootClass { get { var c = this; while (c.PersistentBaseClass != null) c = c.PersistentBaseClass; return c; } }

        public string TableName
        {
            get
            {
                if (!IsPersistent) return null;
                var owner = TableOwner;
                if (owner != this) return owner.TableName;
                return (FindAttributeInfo(typeof(PersistentAttribute)) as PersistentAttribute)?.MapTo ?? ClassName;
            }
        }

        public IList<XPMemberInfo> OwnMembers => Own;
        public ICollection<XPMemberInfo> Members
        {
            get
            {
                var list = BaseClass != null ? BaseClass.Members.Cast<XPMemberInfo>().ToList() : new List<XPMemberInfo>();
                foreach (var m in Own) { list.RemoveAll(b => b.Name == m.Name); list.Add(m); }
                return list;
            }
        }
        public ICollection<XPMemberInfo> PersistentProperties => Members.Cast<XPMemberInfo>().Where(m => m.IsPersistent).ToList();
        public ICollection ObjectProperties => Members.Cast<XPMemberInfo>().Where(m => m.IsPersistent && m.ReferenceType != null).ToList();
        public ICollection CollectionProperties => Members.Cast<XPMemberInfo>().Where(m => m.IsCollection).ToList();
        public IEnumerable<XPMemberInfo> AssociationListProperties => Members.Cast<XPMemberInfo>().Where(m => m.IsAssociationList).ToList();

        public XPMemberInfo KeyProperty
        {
            get
            {
                if (!_keySearched || _key == null)
                {
                    _key = Own.FirstOrDefault(m => m.IsKey) ?? BaseClass?.KeyProperty;
                    _keySearched = true;
                }
                return _key;
            }
        }

        public XPMemberInfo FindMember(string memberName)
        {
            if (string.IsNullOrEmpty(memberName)) return null;
            for (var c = this; c != null; c = c.BaseClass)
            {
                var m = c.Own.FirstOrDefault(x => x.Name == memberName);
                if (m != null) return m;
            }
            return null;
        }
        public XPMemberInfo GetMember(string memberName) => FindMember(memberName) ?? throw new InvalidOperationException($"The '{FullName}' class has no member '{memberName}'");
        public XPMemberInfo GetPersistentMember(string memberName) => FindMember(memberName);

        public XPMemberInfo CreateMember(string propertyName, Type propertyType, params Attribute[] attributes)
            => CreateMember(propertyName, propertyType, false, attributes);
        public XPMemberInfo CreateMember(string propertyName, Type propertyType, bool nonPersistent, params Attribute[] attributes)
        {
            var refType = typeof(IXPSimpleObject).IsAssignableFrom(propertyType) ? Dictionary.GetClassInfo(propertyType) : null;
            var m = new XPCustomMemberInfo(this, propertyName, propertyType, refType, nonPersistent, false);
            foreach (var a in attributes ?? Array.Empty<Attribute>()) m.AddAttribute(a);
            _keySearched = false;
            return m;
        }

        public bool IsAssignableTo(XPClassInfo other) { for (var c = this; c != null; c = c.BaseClass) if (c == other) return true; return false; }
        public bool IsAssignableTo(Type type) => ClassType != null ? type.IsAssignableFrom(ClassType) : IsAssignableTo(Dictionary.GetClassInfo(type));

        public object GetId(object theObject) => theObject == null ? null : KeyProperty?.GetValue(theObject);

        internal Type InstanceType { get { for (var c = this; c != null; c = c.BaseClass) if (c.ClassType != null) return c.ClassType; return null; } }

        public object CreateObject(Session session)
        {
            var t = InstanceType;
            if (ClassType == null)
            {
                var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(Session), typeof(XPClassInfo) }, null);
                if (ctor != null) return ctor.Invoke(new object[] { session, this });
            }
            var c1 = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(Session) }, null);
            if (c1 != null) return c1.Invoke(new object[] { session });
            var c2 = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(Session), typeof(XPClassInfo) }, null);
            if (c2 != null) return c2.Invoke(new object[] { session, this });
            return Activator.CreateInstance(t, true);
        }
        public object CreateNewObject(Session session) => CreateObject(session);

        internal virtual void LoadMembers() { }
        public override string ToString() => FullName;
    }

    public class ReflectionClassInfo : XPClassInfo
    {
        /// <summary>
        /// Nothing in this stub reads this flag, so setting it changes nothing, whereas in XPO it
        /// turns off the check on suspicious member inheritance.
        /// </summary>
        public static bool SuppressSuspiciousMemberInheritanceCheck { get; set; }

        internal ReflectionClassInfo(XPDictionary dictionary, Type type, XPClassInfo baseClass)
            : base(dictionary, type, baseClass, type.FullName, type.GetCustomAttributes(false).OfType<Attribute>()) { }

        internal override void LoadMembers()
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (var p in ClassType.GetProperties(flags))
            {
                if (p.GetIndexParameters().Length > 0) continue;
                var getter = p.GetGetMethod(true);
                if (getter == null) continue;
                bool isPublic = getter.IsPublic;
                bool explicitPersistent = p.IsDefined(typeof(PersistentAttribute), true);
                if (!isPublic && !explicitPersistent) continue;
                if (getter.IsVirtual && getter.GetBaseDefinition().DeclaringType != ClassType && FindInBase(p.Name) != null) continue;
                Own.Add(new ReflectionMemberInfo(this, p));
            }
            foreach (var f in ClassType.GetFields(flags))
                if (f.IsDefined(typeof(PersistentAttribute), true) && !f.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false))
                    Own.Add(new ReflectionMemberInfo(this, f));
        }

        XPMemberInfo FindInBase(string name) => BaseClass?.FindMember(name);
    }

    public abstract class XPMemberInfo
    {
        protected readonly List<Attribute> attributes = new();
        CriteriaOperator _alias; bool _aliasParsed;

        protected XPMemberInfo(XPClassInfo owner) { Owner = owner; }

        public XPClassInfo Owner { get; }
        public abstract string Name { get; }
        public abstract Type MemberType { get; }
        public virtual bool IsPublic => true;
        public virtual bool IsReadOnly => false;
        public IEnumerable<Attribute> Attributes => attributes;
        public void AddAttribute(Attribute attribute) { attributes.Add(attribute); }
        public Attribute FindAttributeInfo(Type attributeType) => attributes.FirstOrDefault(attributeType.IsInstanceOfType);
        public Attribute FindAttributeInfo(string attributeTypeName) => attributes.FirstOrDefault(a => a.GetType().Name == attributeTypeName || a.GetType().FullName == attributeTypeName);
        public bool HasAttribute(Type attributeType) => FindAttributeInfo(attributeType) != null;

        public abstract object GetValue(object theObject);
        public abstract void SetValue(object theObject, object theValue);

        public string DisplayName => (FindAttributeInfo(typeof(System.ComponentModel.DisplayNameAttribute)) as System.ComponentModel.DisplayNameAttribute)?.DisplayName ?? Name;
        public bool IsKey => HasAttribute(typeof(KeyAttribute));
        public bool IsAutoGenerate => (FindAttributeInfo(typeof(KeyAttribute)) as KeyAttribute)?.AutoGenerate == true;
        public bool IsIdentity => IsAutoGenerate && (MemberType == typeof(int) || MemberType == typeof(long));
        public bool IsAliased => HasAttribute(typeof(PersistentAliasAttribute));
        public bool IsDelayed => HasAttribute(typeof(DelayedAttribute));
        public bool IsAggregated => HasAttribute(typeof(AggregatedAttribute));
        public bool IsCollection => typeof(XPBaseCollection).IsAssignableFrom(MemberType) || (IsAssociationList);
        public bool IsAssociation => HasAttribute(typeof(AssociationAttribute));
        public bool IsAssociationList => IsAssociation && (typeof(IEnumerable).IsAssignableFrom(MemberType) && MemberType != typeof(string));
        public virtual bool IsPersistent
        {
            get
            {
                if (HasAttribute(typeof(NonPersistentAttribute)) || IsAliased || IsCollection) return false;
                if (HasAttribute(typeof(PersistentAttribute)) || IsKey) return true;
                return IsPublic && !IsReadOnly;
            }
        }
        public bool IsNullable => !MemberType.IsValueType || Nullable.GetUnderlyingType(MemberType) != null;
        public Type StorageType => ReferenceType != null ? ReferenceType.KeyProperty?.MemberType ?? typeof(int) : Nullable.GetUnderlyingType(MemberType) ?? MemberType;

        public virtual XPClassInfo ReferenceType => typeof(IXPSimpleObject).IsAssignableFrom(MemberType) ? Owner.Dictionary.GetClassInfo(MemberType) : null;
        public XPClassInfo CollectionElementType
        {
            get
            {
                var a = FindAttributeInfo(typeof(AssociationAttribute)) as AssociationAttribute;
                if (a?.ElementType != null) return Owner.Dictionary.GetClassInfo(a.ElementType);
                for (var t = MemberType; t != null; t = t.BaseType)
                    if (t.IsGenericType && t.GetGenericArguments().Length == 1 && typeof(IXPSimpleObject).IsAssignableFrom(t.GetGenericArguments()[0]))
                        return Owner.Dictionary.GetClassInfo(t.GetGenericArguments()[0]);
                return null;
            }
        }
        public XPMemberInfo GetAssociatedMember()
        {
            var a = FindAttributeInfo(typeof(AssociationAttribute)) as AssociationAttribute;
            if (a == null) return null;
            var other = IsAssociationList ? CollectionElementType : ReferenceType;
            return other?.Members.Cast<XPMemberInfo>().FirstOrDefault(m => m != this && (m.FindAttributeInfo(typeof(AssociationAttribute)) as AssociationAttribute)?.Name == a.Name);
        }

        public string MappingField
        {
            get
            {
                var p = FindAttributeInfo(typeof(PersistentAttribute)) as PersistentAttribute;
                if (!string.IsNullOrEmpty(p?.MapTo)) return p.MapTo;
                return Name == "Oid" ? "OID" : Name;
            }
        }
        public int MappingFieldSize => (FindAttributeInfo(typeof(SizeAttribute)) as SizeAttribute)?.Size ?? 100;

        public CriteriaOperator AliasExpression
        {
            get
            {
                if (!_aliasParsed) { _alias = CriteriaOperator.Parse((FindAttributeInfo(typeof(PersistentAliasAttribute)) as PersistentAliasAttribute)?.AliasExpression); _aliasParsed = true; }
                return _alias;
            }
        }

        public bool GetModified(object theObject) => (theObject as PersistentBase)?.IsMemberModified(Name) == true;
        public object GetOldValue(object theObject) => (theObject as PersistentBase)?.GetMemberOldValue(Name);
        public void ResetModified(object theObject) => (theObject as PersistentBase)?.ResetModified(Name);

        public override string ToString() => Name;
    }

    internal sealed class ReflectionMemberInfo : XPMemberInfo
    {
        readonly PropertyInfo _prop; readonly FieldInfo _field;
        public ReflectionMemberInfo(XPClassInfo owner, PropertyInfo p) : base(owner) { _prop = p; attributes.AddRange(p.GetCustomAttributes(true).OfType<Attribute>()); }
        public ReflectionMemberInfo(XPClassInfo owner, FieldInfo f) : base(owner) { _field = f; attributes.AddRange(f.GetCustomAttributes(true).OfType<Attribute>()); }
        public override string Name => _prop?.Name ?? _field.Name;
        public override Type MemberType => _prop?.PropertyType ?? _field.FieldType;
        public override bool IsPublic => _prop != null ? _prop.GetGetMethod(true).IsPublic : _field.IsPublic;
        public override bool IsReadOnly => _prop != null && _prop.GetSetMethod(true) == null;
        public override object GetValue(object theObject)
        {
            if (IsAliased && theObject is PersistentBase pb && AliasExpression is not null) return pb.EvaluateAlias(Name);
            return _prop != null ? _prop.GetValue(theObject) : _field.GetValue(theObject);
        }
        public override void SetValue(object theObject, object theValue)
        {
            theValue = ValueConvert.To(theValue, MemberType);
            if (_prop != null) { if (_prop.GetSetMethod(true) != null) _prop.SetValue(theObject, theValue); }
            else _field.SetValue(theObject, theValue);
        }
    }

    public class XPCustomMemberInfo : XPMemberInfo
    {
        readonly string _name; readonly Type _type; readonly XPClassInfo _ref; readonly bool _nonPublic;
        public XPCustomMemberInfo(XPClassInfo owner, string propertyName, Type propertyType, XPClassInfo referenceType, bool nonPersistent, bool nonPublic) : base(owner)
        {
            _name = propertyName; _type = propertyType; _ref = referenceType; _nonPublic = nonPublic;
            if (nonPersistent) attributes.Add(new NonPersistentAttribute());
            owner.Own.RemoveAll(m => m.Name == propertyName);
            owner.Own.Add(this);
        }
        public override string Name => _name;
        public override Type MemberType => _type;
        public override bool IsPublic => !_nonPublic;
        public override XPClassInfo ReferenceType => _ref ?? base.ReferenceType;
        public override object GetValue(object theObject) => (theObject as PersistentBase)?.GetStoredValue(Name);
        public override void SetValue(object theObject, object theValue)
        {
            if (theObject is PersistentBase pb) pb.SetStoredValue(Name, ValueConvert.To(theValue, MemberType));
        }
    }

    internal static class ValueConvert
    {
        public static object To(object value, Type type)
        {
            if (value is DBNull) value = null;
            if (value == null) return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            var t = Nullable.GetUnderlyingType(type) ?? type;
            if (t.IsInstanceOfType(value)) return value;
            if (t.IsEnum) return Enum.ToObject(t, value is string s ? Enum.Parse(t, s) : Convert.ChangeType(value, Enum.GetUnderlyingType(t)));
            if (t == typeof(Guid)) return value is byte[] b ? new Guid(b) : Guid.Parse(value.ToString());
            if (t == typeof(DateTime) && value is string ds) return DateTime.Parse(ds, System.Globalization.CultureInfo.InvariantCulture);
            if (t == typeof(TimeSpan)) return value is string ts ? TimeSpan.Parse(ts) : TimeSpan.FromTicks(Convert.ToInt64(value));
            if (t == typeof(bool) && value is string bs) return bs == "1" || bs.Equals("true", StringComparison.OrdinalIgnoreCase);
            if (t == typeof(byte[]) || t == typeof(object)) return value;
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(t)) return Convert.ChangeType(value, t, System.Globalization.CultureInfo.InvariantCulture);
            return value;
        }
    }
}
