// Stand-in for XPO collections and views: XPCollection(<T>), association collections, XPQuery<T>, XPView, sorting.
using System.Collections;
using System.ComponentModel;
using System.Linq.Expressions;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo
{
    public class SortProperty
    {
        public SortProperty() { }
        public SortProperty(string propertyName, SortingDirection direction) : this(CriteriaOperator.Parse(propertyName), direction) { }
        public SortProperty(CriteriaOperator property, SortingDirection direction) { Property = property; Direction = direction; }
        public CriteriaOperator Property { get; set; }
        public string PropertyName { get => (Property as OperandProperty)?.PropertyName ?? Property?.ToString(); set => Property = CriteriaOperator.Parse(value); }
        public SortingDirection Direction { get; set; }
    }

    public class SortingCollection : List<SortProperty>
    {
        public SortingCollection() { }
        public SortingCollection(params SortProperty[] properties) : base(properties.Where(p => p != null)) { }
    }

    public class XPCollectionChangedEventArgs : EventArgs
    {
        public XPCollectionChangedEventArgs(XPCollectionChangedType type, object changedObject, int newIndex = -1) { CollectionChangedType = type; ChangedObject = changedObject; NewIndex = newIndex; }
        public XPCollectionChangedType CollectionChangedType { get; }
        public object ChangedObject { get; }
        public int NewIndex { get; }
    }
    public delegate void XPCollectionChangedEventHandler(object sender, XPCollectionChangedEventArgs e);

    public abstract class XPBaseCollection : Component, IBindingList, ITypedList
    {
        readonly Session _session;
        readonly XPClassInfo _classInfo;
        readonly PersistentBase _owner;
        readonly XPMemberInfo _ownerMember;
        List<object> _items;
        CriteriaOperator _criteria, _filter;
        // InTransaction: a load also takes the session's new and changed objects that fit the criteria, as XPO does.
        private protected bool inTransaction;

        protected XPBaseCollection(Session session, XPClassInfo classInfo, CriteriaOperator criteria, SortProperty[] sorting)
        {
            _session = session ?? XpoDefault.Session; _classInfo = classInfo; _criteria = criteria;
            Sorting = new SortingCollection(sorting ?? Array.Empty<SortProperty>());
        }
        protected XPBaseCollection(Session session, object owner, XPMemberInfo member, XPClassInfo elementClass) : this(session, elementClass, null, null)
        { _owner = owner as PersistentBase; _ownerMember = member; }

        public Session Session => _session;
        public XPClassInfo GetObjectClassInfo() => _classInfo;
        public XPClassInfo ObjectClassInfo => _classInfo;
        public CriteriaOperator Criteria { get => _criteria; set { _criteria = value; ResetAndNotify(); } }
        public CriteriaOperator Filter { get => _filter; set { _filter = value; ResetAndNotify(); } }
        public SortingCollection Sorting { get; set; }
        public int TopReturnedObjects { get; set; }
        public int SkipReturnedObjects { get; set; }
        public bool DeleteObjectOnRemove { get; set; }
        public bool LoadingEnabled { get; set; } = true;
        public string DisplayableProperties { get; set; }
        public bool IsLoaded => _items != null;
        public object Owner => _owner;
        public event XPCollectionChangedEventHandler CollectionChanged;
        ListChangedEventHandler listChanged;
        // As in XPO, a change of an item (here its reload, e.g. when an edit window is cancelled) is told to the bound control:
        // the session's reloads are followed while a control listens.
        public event ListChangedEventHandler ListChanged
        {
            add { if (listChanged == null && _session != null) _session.Reloaded += OnReloaded; listChanged += value; }
            remove { listChanged -= value; if (listChanged == null && _session != null) _session.Reloaded -= OnReloaded; }
        }
        void OnReloaded(PersistentBase o) { int i = _items?.IndexOf(o) ?? -1; if (i >= 0) listChanged?.Invoke(this, new ListChangedEventArgs(ListChangedType.ItemChanged, i)); }

        internal void Reset() { _items = null; }
        void ResetAndNotify() { Reset(); listChanged?.Invoke(this, new ListChangedEventArgs(ListChangedType.Reset, -1)); }
        public void Load() { _ = Items; }
        public void Reload() { Reset(); Load(); listChanged?.Invoke(this, new ListChangedEventArgs(ListChangedType.Reset, -1)); }

        internal void SetLoaded(List<object> items) { _items = items.Distinct().ToList(); }

        List<object> Items
        {
            get
            {
                if (_items != null) return _items;
                if (!LoadingEnabled || _session == null) return _items = new List<object>();
                if (_owner != null)
                {
                    var partner = _ownerMember.GetAssociatedMember();
                    List<object> found;
                    if (partner == null || _session.IsNewObject(_owner)) found = new List<object>();
                    else found = _session.Query(_classInfo, null, null, 0, 0, false).Where(o => ReferenceEquals(partner.GetValue(o), _owner)).ToList();
                    if (partner != null)
                        foreach (var o in _session.GetObjectsToSave().Cast<object>().Where(o => o is PersistentBase p && p.ClassInfo.IsAssignableTo(_classInfo) && ReferenceEquals(partner.GetValue(o), _owner)))
                            if (!found.Contains(o)) found.Add(o);
                    _items = Session.Sort(found, Sorting, new CriteriaEvaluator { Session = _session });
                }
                else _items = _session.Query(_classInfo, _criteria, Sorting, SkipReturnedObjects, TopReturnedObjects, inTransaction);
                if (Filter is not null) { var ev = new CriteriaEvaluator { Session = _session }; _items = _items.Where(o => ev.Fit(Filter, o)).ToList(); }
                return _items;
            }
        }

        internal void AddLoaded(object obj)
        {
            if (_items == null || _items.Contains(obj)) return;
            _items.Add(obj);
            CollectionChanged?.Invoke(this, new XPCollectionChangedEventArgs(XPCollectionChangedType.AfterAdd, obj, _items.Count - 1));
            listChanged?.Invoke(this, new ListChangedEventArgs(ListChangedType.ItemAdded, _items.Count - 1));
        }
        internal void RemoveLoaded(object obj)
        {
            if (_items == null) return;
            int i = _items.IndexOf(obj);
            if (i < 0) return;
            _items.RemoveAt(i);
            CollectionChanged?.Invoke(this, new XPCollectionChangedEventArgs(XPCollectionChangedType.AfterRemove, obj));
            listChanged?.Invoke(this, new ListChangedEventArgs(ListChangedType.ItemDeleted, i));
        }

        public int BaseAdd(object newObject)
        {
            if (newObject == null) return -1;
            CollectionChanged?.Invoke(this, new XPCollectionChangedEventArgs(XPCollectionChangedType.BeforeAdd, newObject));
            var items = Items;
            if (_owner != null)
            {
                var partner = _ownerMember.GetAssociatedMember();
                if (partner != null && !ReferenceEquals(partner.GetValue(newObject), _owner)) partner.SetValue(newObject, _owner);
            }
            if (!items.Contains(newObject)) AddLoaded(newObject);
            return items.IndexOf(newObject);
        }
        public bool BaseRemove(object theObject)
        {
            var items = Items;
            if (!items.Contains(theObject)) return false;
            CollectionChanged?.Invoke(this, new XPCollectionChangedEventArgs(XPCollectionChangedType.BeforeRemove, theObject));
            if (_owner != null)
            {
                var partner = _ownerMember.GetAssociatedMember();
                if (partner != null && ReferenceEquals(partner.GetValue(theObject), _owner)) partner.SetValue(theObject, null);
            }
            RemoveLoaded(theObject);
            if (DeleteObjectOnRemove || _ownerMember?.IsAggregated == true) _session.Delete(theObject);
            return true;
        }
        public int BaseIndexOf(object theObject) => Items.IndexOf(theObject);
        public object BaseGetObject(int index) => Items[index];

        public int Count => Items.Count;
        public object this[int index] { get => Items[index]; set => throw new NotSupportedException(); }
        public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
        int IList.Add(object value) => BaseAdd(value);
        public bool Contains(object value) => Items.Contains(value);
        public int IndexOf(object value) => Items.IndexOf(value);
        void IList.Insert(int index, object value) => BaseAdd(value);
        void IList.Remove(object value) => BaseRemove(value);
        public void RemoveAt(int index) => BaseRemove(Items[index]);
        void IList.Clear() { foreach (var o in Items.ToList()) BaseRemove(o); }
        public bool IsReadOnly => false;
        public bool IsFixedSize => false;
        void ICollection.CopyTo(Array array, int index) => ((ICollection)Items).CopyTo(array, index);
        public bool IsSynchronized => false;
        public object SyncRoot => this;

        /// <summary>
        /// New items cannot be created through the binding list in this stub: AllowNew is fixed at
        /// false and AddNew throws, unlike XPO, where AllowNew can be set and AddNew creates a new
        /// persistent object of the collection's class.
        /// </summary>
        public bool AllowNew => false;
        public bool AllowEdit => true;
        public bool AllowRemove => true;
        public bool SupportsChangeNotification => true;
        public bool SupportsSearching => false;
        public bool SupportsSorting => false;
        public bool IsSorted => false;
        public PropertyDescriptor SortProperty => null;
        public ListSortDirection SortDirection => ListSortDirection.Ascending;
        public object AddNew() => throw new NotSupportedException();
        public void AddIndex(PropertyDescriptor property) { }
        public void ApplySort(PropertyDescriptor property, ListSortDirection direction) { }
        public int Find(PropertyDescriptor property, object key) => -1;
        public void RemoveIndex(PropertyDescriptor property) { }
        public void RemoveSort() { }
        /// <summary>
        /// DisplayableProperties is ignored here: the descriptors are the class type's own
        /// properties, while XPO gives a bound control the properties listed in
        /// DisplayableProperties, dotted paths included.
        /// </summary>
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
            => _classInfo?.ClassType != null ? TypeDescriptor.GetProperties(_classInfo.ClassType) : (_session ?? new Session()).GetProperties(_classInfo);
        public string GetListName(PropertyDescriptor[] listAccessors) => _classInfo?.FullName ?? string.Empty;
    }

    public class XPCollection : XPBaseCollection
    {
        public XPCollection() : this(XpoDefault.Session, typeof(object)) { }
        public XPCollection(Session session, Type objType) : this(session, objType, null) { }
        public XPCollection(Session session, Type objType, CriteriaOperator theCriteria, params SortProperty[] sortProperties) : base(session, (session?.Dictionary ?? XpoDefault.GetDictionary()).GetClassInfo(objType), theCriteria, sortProperties) { }
        public XPCollection(Session session, XPClassInfo objInfo) : this(session, objInfo, null) { }
        public XPCollection(Session session, XPClassInfo objInfo, CriteriaOperator theCriteria, params SortProperty[] sortProperties) : base(session, objInfo, theCriteria, sortProperties) { }
        internal XPCollection(Session session, object owner, XPMemberInfo member) : base(session, owner, member, member.CollectionElementType) { }
        public int Add(object newObject) => BaseAdd(newObject);
        public bool Remove(object theObject) => BaseRemove(theObject);
    }

    public class XPCollection<T> : XPBaseCollection, IList<T>, IReadOnlyList<T> where T : class
    {
        public XPCollection() : this(XpoDefault.Session) { }
        public XPCollection(Session session) : this(session, (CriteriaOperator)null) { }
        public XPCollection(Session session, bool loadingEnabled) : this(session, (CriteriaOperator)null) { LoadingEnabled = loadingEnabled; }
        public XPCollection(Session session, CriteriaOperator theCriteria, params SortProperty[] sortProperties) : base(session, (session?.Dictionary ?? XpoDefault.GetDictionary()).GetClassInfo(typeof(T)), theCriteria, sortProperties) { }
        public XPCollection(Session session, XPClassInfo objInfo, CriteriaOperator theCriteria, params SortProperty[] sortProperties) : base(session, objInfo, theCriteria, sortProperties) { }
        public XPCollection(PersistentCriteriaEvaluationBehavior behavior, Session session, CriteriaOperator theCriteria, params SortProperty[] sortProperties) : this(session, theCriteria, sortProperties) { inTransaction = behavior == PersistentCriteriaEvaluationBehavior.InTransaction; }
        public XPCollection(Session session, IEnumerable<T> originalCollection) : this(session, (CriteriaOperator)null) { SetLoaded(originalCollection.Cast<object>().ToList()); }
        internal XPCollection(Session session, object owner, XPMemberInfo member) : base(session, owner, member, (session?.Dictionary ?? XpoDefault.GetDictionary()).GetClassInfo(typeof(T))) { }

        public new T this[int index] { get => (T)base[index]; set => throw new NotSupportedException(); }
        public void Add(T newObject) => BaseAdd(newObject);
        public void AddRange(IEnumerable<T> objects) { foreach (var o in objects.ToList()) BaseAdd(o); }
        public bool Remove(T theObject) => BaseRemove(theObject);
        public bool Contains(T item) => base.Contains(item);
        public int IndexOf(T item) => base.IndexOf(item);
        public void Insert(int index, T item) => BaseAdd(item);
        public void Clear() { foreach (var o in this.ToList()) BaseRemove(o); }
        public void CopyTo(T[] array, int arrayIndex) { foreach (var o in this) array[arrayIndex++] = o; }
        public new IEnumerator<T> GetEnumerator() { foreach (var o in (IEnumerable)this) yield return (T)o; }
        IEnumerator<T> IEnumerable<T>.GetEnumerator() => GetEnumerator();
        T IReadOnlyList<T>.this[int index] => this[index];
    }

    // XPO translates a query to criteria that the database runs, where a path through an empty reference is null; here the
    // query runs on LINQ to Objects over the objects the session loads, with its lambdas rewritten to the same effect.
    public class XPQuery<T> : IOrderedQueryable<T>, IQueryProvider, XPQueryNulls.ISource
    {
        static readonly IQueryProvider objects = Enumerable.Empty<T>().AsQueryable().Provider;
        readonly Session _session;
        public XPQuery(Session session) { _session = session; Expression = Expression.Constant(this, typeof(IQueryable<T>)); }
        public XPQuery(Session session, bool inTransaction) : this(session) { InTransaction = inTransaction; }
        XPQuery(Session session, bool inTransaction, Expression expression) { _session = session; InTransaction = inTransaction; Expression = expression; }
        bool InTransaction { get; }
        public Type ElementType => typeof(T);
        public Expression Expression { get; }
        public IQueryProvider Provider => this;
        public IEnumerator<T> GetEnumerator() => Execute<IEnumerable<T>>(Expression).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public IQueryable<S> CreateQuery<S>(Expression expression) => new XPQuery<S>(_session, InTransaction, expression);
        IQueryable IQueryProvider.CreateQuery(Expression expression) => throw new NotSupportedException();
        public S Execute<S>(Expression expression) => objects.Execute<S>(new XPQueryNulls().Visit(expression));
        object IQueryProvider.Execute(Expression expression) => objects.Execute(new XPQueryNulls().Visit(expression));
        IQueryable XPQueryNulls.ISource.Load() => _session.Query(_session.GetClassInfo(typeof(T)), null, null, 0, 0, InTransaction).Cast<T>().ToList().AsQueryable();
    }

    // Rewrites a query for LINQ to Objects as the database reads it: the query's source becomes the loaded objects, and a member
    // read through a null object is null (a value type turns nullable, so that a comparison with it is false and a grouping key
    // stays null); where a node needs its own type back (a lambda's result, an argument), null gives that type's default.
    sealed class XPQueryNulls : ExpressionVisitor
    {
        internal interface ISource { IQueryable Load(); }

        public override Expression Visit(Expression node)
        {
            var lifted = Lift(node);
            return lifted == null || lifted.Type == node.Type ? lifted : Expression.Coalesce(lifted, Expression.Default(node.Type));
        }

        Expression Lift(Expression node)
        {
            switch (node)
            {
                case ConstantExpression { Value: ISource source }:
                    return Expression.Constant(source.Load(), node.Type);
                case MemberExpression { Expression: not null and not ConstantExpression } m:
                    var obj = Lift(m.Expression);
                    if (obj.Type == m.Expression.Type && obj.Type.IsValueType) return m.Update(obj);
                    var read = Expression.MakeMemberAccess(obj.Type == m.Expression.Type ? obj : Expression.Property(obj, "Value"), m.Member);
                    var isNull = obj.Type.IsValueType ? Expression.Equal(obj, Expression.Constant(null, obj.Type)) : Expression.ReferenceEqual(obj, Expression.Constant(null, obj.Type));
                    return Expression.Condition(isNull, Expression.Default(Nullable(m.Type)), Expression.Convert(read, Nullable(m.Type)));
                case UnaryExpression { NodeType: ExpressionType.Convert or ExpressionType.ConvertChecked } u:
                    var operand = Lift(u.Operand);
                    return operand.Type == u.Operand.Type ? u.Update(operand) : Expression.MakeUnary(u.NodeType, operand, Nullable(u.Type), u.Method);
                case BinaryExpression b when b.NodeType is ExpressionType.Equal or ExpressionType.NotEqual or ExpressionType.LessThan or ExpressionType.LessThanOrEqual
                    or ExpressionType.GreaterThan or ExpressionType.GreaterThanOrEqual or ExpressionType.Add or ExpressionType.Subtract or ExpressionType.Multiply
                    or ExpressionType.Divide or ExpressionType.Modulo:
                    var left = Lift(b.Left); var right = Lift(b.Right);
                    if (left.Type == b.Left.Type && right.Type == b.Right.Type) return b.Update(left, b.Conversion, right);
                    // Lifted as C# lifts them: a comparison with null is false (== and != compare null as a value), a sum with null is null.
                    return Expression.MakeBinary(b.NodeType, Expression.Convert(left, Nullable(left.Type)), Expression.Convert(right, Nullable(right.Type)), false, b.Method);
                default:
                    return base.Visit(node);
            }
        }

        static Type Nullable(Type type) => type.IsValueType && System.Nullable.GetUnderlyingType(type) == null ? typeof(Nullable<>).MakeGenericType(type) : type;
    }

    public class ViewProperty
    {
        public ViewProperty() { }
        public ViewProperty(string name, SortDirection sorting, CriteriaOperator property, bool group, bool fetch) { Name = name; Sorting = sorting; Property = property; Group = group; Fetch = fetch; }
        public ViewProperty(string name, SortDirection sorting, string property, bool group, bool fetch) : this(name, sorting, CriteriaOperator.Parse(property), group, fetch) { }
        public string Name { get; set; }
        public SortDirection Sorting { get; set; }
        public CriteriaOperator Property { get; set; }
        public bool Group { get; set; }
        public bool Fetch { get; set; } = true;
    }

    public class ViewPropertiesCollection : List<ViewProperty>
    {
        public ViewProperty this[string name] => this.FirstOrDefault(p => p.Name == name);
    }

    public class ViewRecord
    {
        readonly XPView _view; readonly object[] _values; readonly object _source;
        internal ViewRecord(XPView view, object[] values, object source) { _view = view; _values = values; _source = source; }
        public object this[int index] => _values[index];
        public object this[string name] { get { int i = _view.Properties.FindIndex(p => p.Name == name); return i < 0 ? null : _values[i]; } }
        public object this[CriteriaOperator property] => this[_view.Properties.FirstOrDefault(p => CriteriaOperator.CriterionEquals(p.Property, property))?.Name];
        public object GetObject() => _source;
    }
    public class DataViewRecord : ViewRecord { internal DataViewRecord(XPView view, object[] values) : base(view, values, null) { } }

    public class XPView : Component, IEnumerable, IList
    {
        readonly Session _session; readonly XPClassInfo _classInfo;
        List<ViewRecord> _records;
        CriteriaOperator _criteria;

        public XPView(Session session, Type objType) : this(session, session.GetClassInfo(objType)) { }
        public XPView(Session session, XPClassInfo objInfo) { _session = session; _classInfo = objInfo; }
        public XPView(Session session, Type objType, string properties, CriteriaOperator criteria) : this(session, objType)
        {
            if (!string.IsNullOrEmpty(properties)) foreach (var p in properties.Split(';')) AddProperty(p.Trim());
            Criteria = criteria;
        }
        public XPView(Session session, XPClassInfo objInfo, CriteriaOperatorCollection properties, CriteriaOperator criteria) : this(session, objInfo)
        { foreach (var p in properties) AddProperty(p.ToString(), p); Criteria = criteria; }

        public Session Session => _session;
        public XPClassInfo ObjectClassInfo => _classInfo;
        public ViewPropertiesCollection Properties { get; } = new();
        public CriteriaOperator Criteria { get => _criteria; set { _criteria = value; _records = null; } }
        public CriteriaOperator Filter { get; set; }
        public SortingCollection Sorting { get; set; } = new();
        public int TopReturnedRecords { get; set; }
        public int SkipReturnedRecords { get; set; }

        public ViewProperty AddProperty(string property) => AddProperty(property, property);
        public ViewProperty AddProperty(string name, string property) => AddProperty(name, CriteriaOperator.Parse(property));
        public ViewProperty AddProperty(string name, string property, bool group) => AddProperty(name, CriteriaOperator.Parse(property), group);
        public ViewProperty AddProperty(string name, string property, bool group, bool fetch, SortDirection sorting) => AddProperty(name, CriteriaOperator.Parse(property), group, fetch, sorting);
        public ViewProperty AddProperty(string name, CriteriaOperator property, bool group = false, bool fetch = true, SortDirection sorting = SortDirection.None)
        {
            var vp = new ViewProperty(name, sorting, property, group, fetch);
            Properties.Add(vp); _records = null; return vp;
        }
        public void Reload() { _records = null; }

        List<ViewRecord> Records
        {
            get
            {
                if (_records != null) return _records;
                var objects = _session.Query(_classInfo, _criteria, Sorting, 0, 0, false);
                var ev = new CriteriaEvaluator { Session = _session };
                bool aggregate = Properties.Any(p => p.Group || ContainsTopLevelAggregate(p.Property));
                var records = new List<ViewRecord>();
                if (aggregate)
                {
                    var keys = Properties.Where(p => p.Group).ToList();
                    foreach (var g in objects.GroupBy(o => string.Join("\u0001", keys.Select(k => KeyText(ev.Evaluate(k.Property, o))))))
                    {
                        var set = g.ToList();
                        var gev = new CriteriaEvaluator { Session = _session, TopLevelSet = set };
                        records.Add(new ViewRecord(this, Properties.Select(p => gev.Evaluate(p.Property, set[0])).ToArray(), null));
                    }
                }
                else records.AddRange(objects.Select(o => new ViewRecord(this, Properties.Select(p => ev.Evaluate(p.Property, o)).ToArray(), o)));
                foreach (var p in Enumerable.Reverse(Properties.Where(p => p.Sorting != SortDirection.None).ToList()))
                {
                    int i = Properties.IndexOf(p);
                    var cmp = Comparer<object>.Create((a, b) => a == null ? (b == null ? 0 : -1) : b == null ? 1 : ev.Compare(a, b) ?? 0);
                    records = (p.Sorting == SortDirection.Descending ? records.OrderByDescending(r => r[i], cmp) : records.OrderBy(r => r[i], cmp)).ToList();
                }
                if (Filter is not null) records = records.Where(r => new CriteriaEvaluator { Session = _session }.Fit(Filter, RecordDictionary(r))).ToList();
                if (SkipReturnedRecords > 0) records = records.Skip(SkipReturnedRecords).ToList();
                if (TopReturnedRecords > 0) records = records.Take(TopReturnedRecords).ToList();
                return _records = records;
            }
        }

        Dictionary<string, object> RecordDictionary(ViewRecord r) => Properties.Select((p, i) => (p.Name, r[i])).ToDictionary(x => x.Name, x => x.Item2);
        static string KeyText(object v) => v is IXPSimpleObject o ? o.ClassInfo.GetId(o)?.ToString() : v?.ToString() ?? "\u0002";

        static bool ContainsTopLevelAggregate(CriteriaOperator op) => op switch
        {
            AggregateOperand a => a.IsTopLevel,
            FunctionOperator f => f.Operands.Any(ContainsTopLevelAggregate),
            BinaryOperator b => ContainsTopLevelAggregate(b.LeftOperand) || ContainsTopLevelAggregate(b.RightOperand),
            UnaryOperator u => ContainsTopLevelAggregate(u.Operand),
            GroupOperator g => g.Operands.Any(ContainsTopLevelAggregate),
            _ => false
        };

        public int Count => Records.Count;
        public ViewRecord this[int index] => Records[index];
        public IEnumerator GetEnumerator() => Records.GetEnumerator();
        object IList.this[int index] { get => Records[index]; set => throw new NotSupportedException(); }
        int IList.Add(object value) => throw new NotSupportedException();
        void IList.Clear() => throw new NotSupportedException();
        bool IList.Contains(object value) => Records.Contains(value as ViewRecord);
        int IList.IndexOf(object value) => Records.IndexOf(value as ViewRecord);
        void IList.Insert(int index, object value) => throw new NotSupportedException();
        void IList.Remove(object value) => throw new NotSupportedException();
        void IList.RemoveAt(int index) => throw new NotSupportedException();
        bool IList.IsReadOnly => true;
        bool IList.IsFixedSize => true;
        void ICollection.CopyTo(Array array, int index) => ((ICollection)Records).CopyTo(array, index);
        bool ICollection.IsSynchronized => false;
        object ICollection.SyncRoot => this;
    }

    public class XPObjectSource : Component
    {
        public string Name { get; set; }
        public Type EntityType { get; private set; }
        public CriteriaOperator Filter { get; set; }
        public void SetEntityType(Type entityType) => EntityType = entityType;
    }
}
