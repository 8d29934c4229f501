// Stand-in for the XPO persistent object classes (PersistentBase, XPBaseObject, XPLiteObject, XPObject, XPObjectType).
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpo.Helpers;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo
{
    /// <summary>
    /// Persistent objects keep their field values, the original values of changed persistent
    /// members and their association collections in per-object dictionaries. Every change goes
    /// through OnChanged, which records the first old value, enrolls the object in its session's
    /// save list and updates the partner collection of an association. An object constructed
    /// outside a load registers itself with the session as new and then runs AfterConstruction. The
    /// session later calls the internal CallOn hooks, and BeginLoad and EndLoad, around saving,
    /// deleting and loading. A type description provider wraps writable property descriptors, so a
    /// value set through data binding counts as a change even when the setter reports none.
    /// </summary>
    public interface IXPModificationsStore
    {
        bool GetPropertyModified(XPMemberInfo property);
        object GetPropertyOldValue(XPMemberInfo property);
    }

    public interface IXPSimpleObject
    {
        Session Session { get; }
        XPClassInfo ClassInfo { get; }
    }

    public interface IXPReceiveOnChangedFromArbitrarySource { void FireChanged(string propertyName); }

    public enum ObjectChangeReason { Reset, PropertyChanged, BeginEdit, EndEdit, CancelEdit, Save, Delete, Reload }

    public class ObjectChangeEventArgs : EventArgs
    {
        public ObjectChangeEventArgs(Session session, object obj, ObjectChangeReason reason, string propertyName = null, object oldValue = null, object newValue = null)
        { Session = session; Object = obj; Reason = reason; PropertyName = propertyName; OldValue = oldValue; NewValue = newValue; }
        public ObjectChangeEventArgs(string propertyName, object oldValue, object newValue) : this(null, null, ObjectChangeReason.PropertyChanged, propertyName, oldValue, newValue) { }
        public Session Session { get; }
        public object Object { get; }
        public ObjectChangeReason Reason { get; }
        public string PropertyName { get; }
        public object OldValue { get; }
        public object NewValue { get; }
    }
    public delegate void ObjectChangeEventHandler(object sender, ObjectChangeEventArgs e);

    [NonPersistent]
    [TypeDescriptionProvider(typeof(XPTypeDescriptionProvider))]
    public abstract class PersistentBase : IXPSimpleObject, INotifyPropertyChanged, IXPModificationsStore, IXPReceiveOnChangedFromArbitrarySource
    {
        readonly Dictionary<string, object> _values = new();
        readonly Dictionary<string, object> _oldValues = new();
        readonly Dictionary<string, XPBaseCollection> _collections = new();
        Session _session;
        XPClassInfo _classInfo;
        internal bool isLoading;
        internal bool isDeleted;
        int changeCount;

        protected PersistentBase() : this(XpoDefault.Session) { }
        protected PersistentBase(Session session) : this(session, null) { }
        protected PersistentBase(Session session, XPClassInfo classInfo)
        {
            _session = session ?? XpoDefault.Session;
            _classInfo = classInfo;
            isLoading = _session != null && _session.IsObjectsLoading;
            if (!isLoading)
            {
                _session?.RegisterNewObject(this);
                AfterConstruction();
            }
        }

        [Browsable(false)] public Session Session => _session;
        [Browsable(false)] public XPClassInfo ClassInfo => _classInfo ??= (_session?.Dictionary ?? XpoDefault.GetDictionary()).GetClassInfo(GetType());
        [Browsable(false)] public bool IsLoading => isLoading;
        [Browsable(false)] public bool IsDeleted => isDeleted;
        [Browsable(false)] public object This => this;

        public event PropertyChangedEventHandler PropertyChanged;
        public event ObjectChangeEventHandler Changed;

        public virtual void AfterConstruction() { }
        protected virtual void OnSaving() { }
        protected virtual void OnSaved() { }
        protected virtual void OnDeleting() { }
        protected virtual void OnDeleted() { }
        protected virtual void OnLoading() { }
        protected virtual void OnLoaded() { }

        internal void CallOnSaving() => OnSaving();
        internal void CallOnSaved() => OnSaved();
        internal void CallOnDeleting() => OnDeleting();
        internal void CallOnDeleted() => OnDeleted();
        internal void CallOnLoaded() => OnLoaded();

        protected virtual void OnChanged(string propertyName, object oldValue, object newValue)
        {
            changeCount++;
            if (!isLoading && _session != null)
            {
                var member = ClassInfo.FindMember(propertyName);
                if (member != null && member.IsPersistent)
                {
                    if (!_oldValues.ContainsKey(propertyName)) _oldValues[propertyName] = oldValue;
                    _session.RegisterChange(this);
                    if (member.ReferenceType != null && member.IsAssociation) UpdateAssociation(member, oldValue, newValue);
                }
            }
            Changed?.Invoke(this, new ObjectChangeEventArgs(_session, this, ObjectChangeReason.PropertyChanged, propertyName, oldValue, newValue));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        void UpdateAssociation(XPMemberInfo member, object oldValue, object newValue)
        {
            var partner = member.GetAssociatedMember();
            if (partner == null) return;
            if (oldValue is PersistentBase o && o._collections.TryGetValue(partner.Name, out var oc)) oc.RemoveLoaded(this);
            if (newValue is PersistentBase n && n._collections.TryGetValue(partner.Name, out var nc)) nc.AddLoaded(this);
        }

        protected void RaisePropertyChangedEvent(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        public void FireChanged(string propertyName) => OnChanged(propertyName, null, null);

        // A value set through a property descriptor (data binding, grids) is reported as a change even when the setter does not report it.
        internal void SetThroughDescriptor(PropertyDescriptor pd, object value)
        {
            var old = pd.GetValue(this); var count = changeCount;
            pd.SetValue(this, value);
            var now = pd.GetValue(this);
            if (count == changeCount && !Equals(old, now)) OnChanged(pd.Name, old, now);
        }

        internal object GetStoredValue(string name) => _values.TryGetValue(name, out var v) ? v : null;
        internal void SetStoredValue(string name, object value)
        {
            var old = GetStoredValue(name);
            if (Equals(old, value)) return;
            _values[name] = value;
            OnChanged(name, old, value);
        }

        public object GetMemberValue(string propertyName) => ClassInfo.GetMember(propertyName).GetValue(this);
        public void SetMemberValue(string propertyName, object newValue) => ClassInfo.GetMember(propertyName).SetValue(this, newValue);

        protected T GetPropertyValue<T>([CallerMemberName] string propertyName = null)
        {
            var v = GetStoredValue(propertyName);
            if (v == null) return default;
            return v is T t ? t : (T)ValueConvert.To(v, typeof(T));
        }
        protected object GetPropertyValue(string propertyName) => GetStoredValue(propertyName);
        protected bool SetPropertyValue<T>(T newValue, [CallerMemberName] string propertyName = null) => SetStored(propertyName, newValue);
        /// <summary>
        /// GetDelayedPropertyValue reads the stored value at once in this stub, whereas XPO's
        /// delayed properties fetch their value from the database only when first read.
        /// </summary>
        protected T GetDelayedPropertyValue<T>(string propertyName) => GetPropertyValue<T>(propertyName);
        protected object GetDelayedPropertyValue(string propertyName) => GetStoredValue(propertyName);
        protected bool SetDelayedPropertyValue<T>(string propertyName, T newValue) => SetStored(propertyName, newValue);
        protected bool SetDelayedPropertyValue(string propertyName, object newValue) => SetStored(propertyName, newValue);

        internal bool SetStored(string name, object value)
        {
            var old = GetStoredValue(name);
            if (Equals(old, value)) return false;
            _values[name] = value;
            OnChanged(name, old, value);
            return true;
        }

        protected XPCollection<T> GetCollection<T>([CallerMemberName] string propertyName = null) where T : class
        {
            if (!_collections.TryGetValue(propertyName, out var c))
            {
                c = new XPCollection<T>(_session, this, ClassInfo.GetMember(propertyName));
                _collections[propertyName] = c;
            }
            return (XPCollection<T>)c;
        }
        protected XPCollection GetCollection(string propertyName)
        {
            if (!_collections.TryGetValue(propertyName, out var c))
            {
                c = new XPCollection(_session, this, ClassInfo.GetMember(propertyName));
                _collections[propertyName] = c;
            }
            return (XPCollection)c;
        }
        internal XPBaseCollection FindLoadedCollection(string name) => _collections.TryGetValue(name, out var c) ? c : null;
        internal void SetPrefetched(string name, XPBaseCollection c) { _collections[name] = c; }
        internal void DropCollections() { foreach (var c in _collections.Values) c.Reset(); }

        protected internal object EvaluateAlias([CallerMemberName] string memberName = null)
        {
            var member = ClassInfo.GetMember(memberName);
            return new CriteriaEvaluator { Session = _session }.Evaluate(member.AliasExpression, this);
        }
        protected object Evaluate(CriteriaOperator expression) => new CriteriaEvaluator { Session = _session }.Evaluate(expression, this);
        protected object Evaluate(string expression) => Evaluate(CriteriaOperator.Parse(expression));

        protected static IXPModificationsStore GetModificationsStore(object theObject) => theObject as IXPModificationsStore;
        public bool GetPropertyModified(XPMemberInfo property) => _oldValues.ContainsKey(property.Name);
        public object GetPropertyOldValue(XPMemberInfo property) => _oldValues.TryGetValue(property.Name, out var v) ? v : null;
        internal bool IsMemberModified(string name) => _oldValues.ContainsKey(name);
        internal object GetMemberOldValue(string name) => _oldValues.TryGetValue(name, out var v) ? v : null;
        internal void ResetModified(string name) => _oldValues.Remove(name);
        internal void ClearModifications() => _oldValues.Clear();

        public virtual void Save() => _session.Save(this);
        public virtual void Delete() => _session.Delete(this);
        public virtual void Reload() => _session.Reload(this);

        internal void BeginLoad() { isLoading = true; }
        internal void EndLoad() { isLoading = false; _oldValues.Clear(); }
        internal void AttachToSession(Session session) { _session = session; }
    }

    [NonPersistent]
    public abstract class XPBaseObject : PersistentBase
    {
        protected XPBaseObject() { }
        protected XPBaseObject(Session session) : base(session) { }
        protected XPBaseObject(Session session, XPClassInfo classInfo) : base(session, classInfo) { }

        protected bool SetPropertyValue<T>(string propertyName, ref T propertyValueHolder, T newValue)
        {
            if (EqualityComparer<T>.Default.Equals(propertyValueHolder, newValue)) return false;
            var old = propertyValueHolder;
            propertyValueHolder = newValue;
            OnChanged(propertyName, old, newValue);
            return true;
        }
        protected bool SetPropertyValue<T>(string propertyName, T newValue) => SetStored(propertyName, newValue);
        protected bool SetPropertyValue(string propertyName, object newValue) => SetStored(propertyName, newValue);
    }

    [NonPersistent]
    public abstract class XPLiteObject : XPBaseObject
    {
        protected XPLiteObject() { }
        protected XPLiteObject(Session session) : base(session) { }
        protected XPLiteObject(Session session, XPClassInfo classInfo) : base(session, classInfo) { }
    }

    /// <summary>
    /// XPO's XPCustomObject adds deferred deletion and optimistic locking fields; this stub adds
    /// nothing to XPBaseObject, so it behaves exactly like XPLiteObject.
    /// </summary>
    [NonPersistent]
    public abstract class XPCustomObject : XPBaseObject
    {
        protected XPCustomObject() { }
        protected XPCustomObject(Session session) : base(session) { }
        protected XPCustomObject(Session session, XPClassInfo classInfo) : base(session, classInfo) { }
    }

    [NonPersistent]
    public abstract class XPObject : XPCustomObject
    {
        int _oid = -1;
        protected XPObject() { }
        protected XPObject(Session session) : base(session) { }
        protected XPObject(Session session, XPClassInfo classInfo) : base(session, classInfo) { }
        [Key(true)] public int Oid { get => _oid; set => SetPropertyValue(nameof(Oid), ref _oid, value); }
    }

    [Persistent("XPObjectType")]
    public sealed class XPObjectType : XPBaseObject
    {
        int _oid = -1;
        public XPObjectType(Session session) : base(session) { }
        public XPObjectType(Session session, string assemblyName, string typeName) : base(session) { AssemblyName = assemblyName; TypeName = typeName; }
        [Key(true)] public int Oid { get => _oid; set => SetPropertyValue(nameof(Oid), ref _oid, value); }
        [Size(254)] public string TypeName { get => GetPropertyValue<string>(); set => SetPropertyValue(nameof(TypeName), value); }
        [Size(254)] public string AssemblyName { get => GetPropertyValue<string>(); set => SetPropertyValue(nameof(AssemblyName), value); }
    }

    sealed class XPTypeDescriptionProvider : TypeDescriptionProvider
    {
        public XPTypeDescriptionProvider() : base(TypeDescriptor.GetProvider(typeof(object))) { }
        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance) => new Descriptor(base.GetTypeDescriptor(objectType, instance));

        sealed class Descriptor(ICustomTypeDescriptor parent) : CustomTypeDescriptor(parent)
        {
            public override PropertyDescriptorCollection GetProperties() => Wrap(base.GetProperties());
            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes) => Wrap(base.GetProperties(attributes));
            static readonly ConditionalWeakTable<PropertyDescriptorCollection, PropertyDescriptorCollection> wrapped = new();
            static PropertyDescriptorCollection Wrap(PropertyDescriptorCollection pds)
                => wrapped.GetValue(pds, c => new(c.Cast<PropertyDescriptor>().Select(pd => pd.IsReadOnly ? pd : new ChangeReportingDescriptor(pd)).ToArray(), true));
        }

        sealed class ChangeReportingDescriptor(PropertyDescriptor pd) : PropertyDescriptor(pd)
        {
            public override Type ComponentType => pd.ComponentType;
            public override bool IsReadOnly => pd.IsReadOnly;
            public override Type PropertyType => pd.PropertyType;
            public override TypeConverter Converter => pd.Converter;
            public override bool SupportsChangeEvents => pd.SupportsChangeEvents;
            public override bool CanResetValue(object component) => pd.CanResetValue(component);
            public override object GetValue(object component) => pd.GetValue(component);
            public override void ResetValue(object component) => pd.ResetValue(component);
            public override bool ShouldSerializeValue(object component) => pd.ShouldSerializeValue(component);
            public override void AddValueChanged(object component, EventHandler handler) => pd.AddValueChanged(component, handler);
            public override void RemoveValueChanged(object component, EventHandler handler) => pd.RemoveValueChanged(component, handler);
            public override void SetValue(object component, object value)
            {
                if (component is PersistentBase p) p.SetThroughDescriptor(pd, value); else pd.SetValue(component, value);
            }
        }
    }
}
