// Stand-in for XPO sessions: Session, UnitOfWork, NestedUnitOfWork, data layers and XpoDefault.
using System.Collections;
using System.ComponentModel;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.Metadata.Helpers;

namespace DevExpress.Xpo
{
    /// <summary>
    /// Sessions keep an identity map keyed by root class and normalized key, plus lists of new
    /// objects, objects to save and objects to delete. Save and Delete fill these lists, and
    /// outside a transaction Flush writes them at once through the MSSqlConnectionProvider of the
    /// data layer, inserting new referenced objects before the objects that point at them. Loading
    /// goes through LoadRow or Store.SelectAll and then Materialize, which reuses identity-map
    /// objects and fills new ones with Populate while the loading counter is raised. UnitOfWork
    /// stays in a transaction, so its changes wait for CommitChanges. NestedUnitOfWork copies
    /// parent objects in and, on commit, writes its changes into the parent session rather than
    /// into the store.
    /// </summary>
    public class SessionManipulationEventArgs : EventArgs
    {
        public SessionManipulationEventArgs(Session session) { Session = session; }
        public Session Session { get; }
    }
    public delegate void SessionManipulationEventHandler(object sender, SessionManipulationEventArgs e);
    public class SessionOperationFailEventArgs : EventArgs
    {
        public SessionOperationFailEventArgs(Exception exception) { Exception = exception; }
        public Exception Exception { get; }
        public bool Handled { get; set; }
    }
    public delegate void SessionOperationFailEventHandler(object sender, SessionOperationFailEventArgs e);

    public interface IDataLayer : IXPDictionaryProvider, IDisposable
    {
        System.Data.IDbConnection Connection { get; }
        IDataStore ConnectionProvider { get; }
    }

    public abstract class BaseDataLayer : IDataLayer
    {
        protected BaseDataLayer(XPDictionary dictionary, IDataStore provider)
        {
            Dictionary = dictionary ?? new ReflectionDictionary();
            ConnectionProvider = provider;
            (provider as MSSqlConnectionProvider)?.UpdateSchema(Dictionary);
        }
        public XPDictionary Dictionary { get; }
        public IDataStore ConnectionProvider { get; }
        public System.Data.IDbConnection Connection => (ConnectionProvider as MSSqlConnectionProvider)?.Connection;
        public void Dispose() { }
    }
    public class SimpleDataLayer : BaseDataLayer
    {
        /// <summary>
        /// Only stored in this stub and read nowhere in it, while in XPO it turns off
        /// SimpleDataLayer's checks against reentrant and cross-thread use.
        /// </summary>
        public static bool SuppressReentrancyAndThreadSafetyCheck { get; set; }
        public SimpleDataLayer(IDataStore provider) : this(null, provider) { }
        public SimpleDataLayer(XPDictionary dictionary, IDataStore provider) : base(dictionary, provider) { }
    }
    /// <summary>
    /// Adds no locking over BaseDataLayer in this stub, so it behaves exactly like SimpleDataLayer,
    /// unlike XPO's ThreadSafeDataLayer, which is built for use from several threads.
    /// </summary>
    public class ThreadSafeDataLayer : BaseDataLayer
    {
        public ThreadSafeDataLayer(IDataStore provider) : this(null, provider) { }
        public ThreadSafeDataLayer(XPDictionary dictionary, IDataStore provider) : base(dictionary, provider) { }
    }

    public static class XpoDefault
    {
        static XPDictionary _dictionary;
        public static IDataLayer DataLayer { get; set; }
        public static Session Session { get; set; }
        public static bool TrackPropertiesModifications { get; set; }
        public static string ConnectionString { get; set; }
        public static XPDictionary GetDictionary() => DataLayer?.Dictionary ?? (_dictionary ??= new ReflectionDictionary());
        public static XPDictionary Dictionary { get => GetDictionary(); set => _dictionary = value; }
        /// <summary>
        /// Always returns an MSSqlConnectionProvider, whatever database the connection string
        /// names; XPO picks the provider from the XpoProvider part of the connection string.
        /// </summary>
        public static IDataStore GetConnectionProvider(string connectionString, AutoCreateOption autoCreateOption)
            => new MSSqlConnectionProvider(connectionString, autoCreateOption);
        public static IDataStore GetConnectionProvider(string connectionString, AutoCreateOption autoCreateOption, out IDisposable[] objectsToDisposeOnDisconnect)
        { var p = new MSSqlConnectionProvider(connectionString, autoCreateOption); objectsToDisposeOnDisconnect = new IDisposable[] { p }; return p; }
        public static IDataLayer GetDataLayer(string connectionString, AutoCreateOption autoCreateOption) => new SimpleDataLayer(GetConnectionProvider(connectionString, autoCreateOption));
        public static IDataLayer GetDataLayer(string connectionString, XPDictionary dictionary, AutoCreateOption autoCreateOption) => new SimpleDataLayer(dictionary, GetConnectionProvider(connectionString, autoCreateOption));
    }

    public class TypesManager { }

    public class Session : Component, IXPDictionaryProvider
    {
        readonly IDataLayer _layer;
        readonly Dictionary<(XPClassInfo, object), PersistentBase> _identity = new();
        readonly List<PersistentBase> _newObjects = new();
        readonly List<PersistentBase> _saveList = new();
        readonly List<PersistentBase> _deleteList = new();
        internal int loadingCounter;
        bool _inTransaction;
        bool _disposed;

        public Session() : this(XpoDefault.DataLayer) { }
        public Session(IDataLayer layer) { _layer = layer; TrackPropertiesModifications = XpoDefault.TrackPropertiesModifications; }
        /// <summary>
        /// disposeOnDisconnect is ignored in this stub; XPO's Session disposes these objects when
        /// it disconnects.
        /// </summary>
        public Session(IDataLayer layer, params IDisposable[] disposeOnDisconnect) : this(layer) { }
        protected Session(Session parent) { _layer = parent?.DataLayer; }

        public IDataLayer DataLayer => _layer;
        public XPDictionary Dictionary => _layer?.Dictionary ?? XpoDefault.GetDictionary();
        public TypesManager TypesManager { get; } = new TypesManager();
        public bool TrackPropertiesModifications { get; set; }
        public bool IsObjectsSaving { get; private set; }
        public bool IsObjectsLoading => loadingCounter > 0;
        public virtual bool InTransaction => _inTransaction;
        public bool IsConnected => _layer != null;
        public bool LockingOption { get; set; }
        public event SessionManipulationEventHandler AfterCommitTransaction;
        public event SessionManipulationEventHandler BeforeCommitTransaction;
        public event SessionManipulationEventHandler AfterRollbackTransaction;
        public event SessionManipulationEventHandler AfterBeginTransaction;
        public event SessionOperationFailEventHandler FailedCommitTransaction;

        internal MSSqlConnectionProvider Store => _layer?.ConnectionProvider as MSSqlConnectionProvider ?? throw new InvalidOperationException("The session is not connected to a data layer.");
        protected void CheckDisposed() { if (_disposed) throw new ObjectDisposedException(GetType().Name); }
        protected override void Dispose(bool disposing) { _disposed = true; base.Dispose(disposing); }
        /// <summary>
        /// Disconnect and Connect do nothing in this stub; in XPO they drop and re-establish the
        /// session's connection.
        /// </summary>
        public void Disconnect() { }
        public void Connect() { }

        // ---------- metadata ----------
        public XPClassInfo GetClassInfo(Type classType) => Dictionary.GetClassInfo(classType);
        public XPClassInfo GetClassInfo(object theObject) => theObject is IXPSimpleObject s ? s.ClassInfo : Dictionary.GetClassInfo(theObject as Type ?? theObject?.GetType());
        public XPClassInfo GetClassInfo<ClassType>() => Dictionary.GetClassInfo(typeof(ClassType));
        public XPClassInfo GetClassInfo(string assemblyName, string className) => Dictionary.GetClassInfo(assemblyName, className);
        public object GetKeyValue(object theObject) => GetClassInfo(theObject).GetId(theObject);
        public PropertyDescriptorCollection GetProperties(XPClassInfo classInfo)
            => new PropertyDescriptorCollection(classInfo.Members.Cast<XPMemberInfo>().Select(m => (PropertyDescriptor)new XPMemberDescriptor(m)).ToArray());

        // ---------- object state ----------
        internal void RegisterNewObject(PersistentBase obj) { CheckDisposed(); _newObjects.Add(obj); if (InTransaction && !_saveList.Contains(obj)) _saveList.Add(obj); }
        internal virtual void RegisterChange(PersistentBase obj) { if (InTransaction && !obj.IsDeleted && !_saveList.Contains(obj)) _saveList.Add(obj); }
        public bool IsNewObject(object theObject) { CheckDisposed(); return theObject is PersistentBase p && _newObjects.Contains(p); }
        public bool IsObjectToSave(object theObject) => theObject is PersistentBase p && _saveList.Contains(p);
        public bool IsObjectToDelete(object theObject) => theObject is PersistentBase p && _deleteList.Contains(p);
        public virtual ICollection GetObjectsToSave() { CheckDisposed(); return _saveList.Where(o => !o.IsDeleted).ToList(); }
        /// <summary>
        /// includeParent is ignored here; in XPO a nested unit of work then also returns its
        /// parent's objects to save.
        /// </summary>
        public ICollection GetObjectsToSave(bool includeParent) => GetObjectsToSave();
        public virtual ICollection GetObjectsToDelete() => _deleteList.ToList();
        /// <summary>
        /// includeParent is ignored here as well.
        /// </summary>
        public ICollection GetObjectsToDelete(bool includeParent) => GetObjectsToDelete();
        public virtual void RemoveFromSaveList(object theObject) { if (theObject is PersistentBase p) _saveList.Remove(p); }
        public IEnumerable<object> GetIdentityMapObjects() => _identity.Values;
        internal void ClearLists() { _saveList.Clear(); _deleteList.Clear(); _newObjects.Clear(); }

        public virtual void Save(object theObject)
        {
            if (theObject is not PersistentBase p || p.IsDeleted) return;
            if (InTransaction) { if (!_saveList.Contains(p)) _saveList.Add(p); return; }
            if (!_saveList.Contains(p)) _saveList.Add(p);
            Flush();
        }
        public void Save(ICollection objects) { foreach (var o in objects) Save(o); }

        public virtual void Delete(object theObject)
        {
            if (theObject is not PersistentBase p || p.IsDeleted) return;
            p.CallOnDeleting();
            foreach (var m in p.ClassInfo.Members.Cast<XPMemberInfo>().Where(m => m.IsAssociationList).ToList())
            {
                var partner = m.GetAssociatedMember();
                if (m.GetValue(p) is not IEnumerable children) continue;
                foreach (var child in children.Cast<object>().ToList())
                {
                    if (m.IsAggregated) Delete(child);
                    else if (partner != null && child is PersistentBase c && !c.IsDeleted && partner.IsPersistent) { partner.SetValue(c, null); Save(c); }
                }
            }
            foreach (var m in p.ClassInfo.Members.Cast<XPMemberInfo>().Where(m => m.IsAggregated && m.ReferenceType != null && m.IsPersistent))
                if (m.GetValue(p) is PersistentBase agg) Delete(agg);
            p.isDeleted = true;
            _saveList.Remove(p);
            if (_newObjects.Contains(p)) _newObjects.Remove(p);
            else if (!_deleteList.Contains(p)) _deleteList.Add(p);
            p.CallOnDeleted();
            if (!InTransaction) Flush();
        }
        public void Delete(ICollection objects) { foreach (var o in objects.Cast<object>().ToList()) Delete(o); }

        public virtual void Reload(object theObject) => Reload(theObject, false);
        /// <summary>
        /// forceAggregatesReload is ignored in this stub; XPO then also reloads the object's
        /// aggregated objects.
        /// </summary>
        public virtual void Reload(object theObject, bool forceAggregatesReload)
        {
            if (theObject is not PersistentBase p || IsNewObject(p)) return;
            var ci = p.ClassInfo; var key = ci.GetId(p);
            var row = LoadRow(ci, key);
            if (row == null) return;
            Populate(p, ci, row);
            _saveList.Remove(p);
            p.DropCollections();
            Reloaded?.Invoke(p);
        }
        internal event Action<PersistentBase> Reloaded;

        public virtual void DropIdentityMap() { _identity.Clear(); }
        public virtual void DropChanges()
        {
            foreach (var p in _saveList.ToList()) if (!_newObjects.Contains(p)) Reload(p);
            foreach (var p in _deleteList) { p.isDeleted = false; }
            _saveList.Clear(); _deleteList.Clear(); _newObjects.Clear();
        }

        // ---------- transactions ----------
        public virtual void BeginTransaction() { _inTransaction = true; AfterBeginTransaction?.Invoke(this, new SessionManipulationEventArgs(this)); }
        public virtual void CommitTransaction()
        {
            BeforeCommitTransaction?.Invoke(this, new SessionManipulationEventArgs(this));
            try { Flush(); }
            catch (Exception ex)
            {
                if (!OnFailedCommitTransaction(ex)) throw;
                return;
            }
            _inTransaction = KeepsTransaction;
            AfterCommitTransaction?.Invoke(this, new SessionManipulationEventArgs(this));
        }
        public virtual void RollbackTransaction()
        {
            foreach (var p in _deleteList) p.isDeleted = false;
            foreach (var p in _newObjects) _saveList.Remove(p);
            _saveList.Clear(); _deleteList.Clear();
            _inTransaction = KeepsTransaction;
            AfterRollbackTransaction?.Invoke(this, new SessionManipulationEventArgs(this));
        }
        public void ExplicitBeginTransaction() { BeginTransaction(); Store.BeginExplicit(); }
        public void ExplicitCommitTransaction() { CommitTransaction(); Store.EndExplicit(true); }
        public void ExplicitRollbackTransaction() { RollbackTransaction(); Store.EndExplicit(false); }
        internal virtual bool KeepsTransaction => false;
        internal void SetInTransaction(bool value) => _inTransaction = value;

        protected virtual bool OnFailedCommitTransaction(Exception e)
        {
            var args = new SessionOperationFailEventArgs(e);
            FailedCommitTransaction?.Invoke(this, args);
            return args.Handled;
        }

        internal virtual void Flush()
        {
            IsObjectsSaving = true;
            try
            {
                var saving = new HashSet<PersistentBase>();
                while (true)
                {
                    var pending = _saveList.Where(o => !o.IsDeleted && !saving.Contains(o)).ToList();
                    if (pending.Count == 0) break;
                    foreach (var o in pending) { saving.Add(o); o.CallOnSaving(); }
                }
                var toSave = _saveList.Where(o => !o.IsDeleted).ToList();
                var toDelete = _deleteList.ToList();
                var store = Store;
                var inserted = new HashSet<PersistentBase>();
                store.RunInTransaction(() =>
                {
                    var done = new HashSet<PersistentBase>(); var busy = new HashSet<PersistentBase>();
                    var later = new List<PersistentBase>();
                    void Persist(PersistentBase o)
                    {
                        if (done.Contains(o) || busy.Contains(o)) return;
                        busy.Add(o);
                        bool isNew = _newObjects.Contains(o);
                        // new objects that o refers to are inserted first, so o (new or changed) stores their real keys
                        foreach (var m in o.ClassInfo.PersistentProperties.Cast<XPMemberInfo>().Where(m => m.ReferenceType != null))
                            if (m.GetValue(o) is PersistentBase r && r.Session == this && _newObjects.Contains(r) && toSave.Contains(r))
                            { if (busy.Contains(r)) later.Add(o); else Persist(r); }
                        if (isNew) { store.Insert(this, o, busy); inserted.Add(o); } else store.Update(this, o);
                        busy.Remove(o); done.Add(o);
                    }
                    foreach (var o in toSave) Persist(o);
                    foreach (var o in later) store.Update(this, o);
                    foreach (var o in toDelete) store.Delete(this, o);
                });
                foreach (var o in inserted) { _newObjects.Remove(o); _identity[(o.ClassInfo.RootClass, NormalizeKey(o.ClassInfo, o.ClassInfo.GetId(o)))] = o; }
                foreach (var o in toDelete) _identity.Remove((o.ClassInfo.RootClass, NormalizeKey(o.ClassInfo, o.ClassInfo.GetId(o))));
                _saveList.Clear(); _deleteList.Clear();
                foreach (var o in toSave) { o.ClearModifications(); o.CallOnSaved(); }
            }
            finally { IsObjectsSaving = false; }
        }

        // ---------- loading ----------
        internal static object NormalizeKey(XPClassInfo ci, object key)
        {
            if (key is PersistentBase pb) key = pb.ClassInfo.GetId(pb);
            var kt = ci.KeyProperty?.MemberType;
            if (key == null || kt == null) return key;
            try { return ValueConvert.To(key, kt); } catch { return key; }
        }

        internal virtual Dictionary<string, object> LoadRow(XPClassInfo ci, object key) => Store.SelectByKey(this, ci, key);

        internal PersistentBase FromIdentity(XPClassInfo ci, object key)
            => _identity.TryGetValue((ci.RootClass, NormalizeKey(ci, key)), out var o) && o.ClassInfo.IsAssignableTo(ci) ? o : null;

        internal PersistentBase Materialize(XPClassInfo requested, Dictionary<string, object> row)
        {
            var actual = Store.ResolveClass(this, requested, row);
            var key = NormalizeKey(actual, row[actual.RootClass.KeyProperty.MappingField]);
            if (_identity.TryGetValue((actual.RootClass, key), out var existing))
            {
                // XPO's default read behaviour (Mixed): until the session has changes of its own, an object
                // it holds takes the newer values of the row a query fetches (e.g. committed by another unit of work).
                if (!HasOwnChanges && RowDiffers(existing, actual, row)) Populate(existing, actual, row);
                return existing;
            }
            loadingCounter++;
            PersistentBase obj;
            try { obj = (PersistentBase)actual.CreateObject(this); }
            finally { loadingCounter--; }
            obj.BeginLoad();
            _identity[(actual.RootClass, key)] = obj;
            Store.LoadExtraTables(this, actual, key, row);
            Populate(obj, actual, row);
            return obj;
        }

        bool HasOwnChanges => _saveList.Count > 0 || _deleteList.Count > 0 || (InTransaction && !KeepsTransaction);

        static bool RowDiffers(PersistentBase obj, XPClassInfo ci, Dictionary<string, object> row)
            => ci.PersistentProperties.Cast<XPMemberInfo>().Any(m => row.TryGetValue(m.MappingField, out var v) && (m.ReferenceType != null
                ? !Equals(v is DBNull || v == null ? null : NormalizeKey(m.ReferenceType, v), m.GetValue(obj) is PersistentBase r ? NormalizeKey(m.ReferenceType, r) : null)
                : !StructuralComparisons.StructuralEqualityComparer.Equals(ValueConvert.To(v, m.MemberType), m.GetValue(obj))));

        internal void Populate(PersistentBase obj, XPClassInfo ci, Dictionary<string, object> row)
        {
            obj.BeginLoad();
            loadingCounter++;
            try
            {
                foreach (var m in ci.PersistentProperties.Cast<XPMemberInfo>())
                {
                    if (!row.TryGetValue(m.MappingField, out var v)) continue;
                    if (v is DBNull) v = null;
                    if (m.ReferenceType != null) v = v == null ? null : GetObjectByKey(m.ReferenceType, v);
                    m.SetValue(obj, v);
                }
            }
            finally { loadingCounter--; obj.EndLoad(); }
            obj.CallOnLoaded();
        }

        public object GetObjectByKey(XPClassInfo classInfo, object id) => GetObjectByKey(classInfo, id, false);
        public virtual object GetObjectByKey(XPClassInfo classInfo, object id, bool alwaysGetFromDb)
        {
            CheckDisposed();
            if (id == null || classInfo == null) return null;
            var found = FromIdentity(classInfo, id);
            if (found != null && !alwaysGetFromDb) return found.IsDeleted ? null : found;
            var row = LoadRow(classInfo, NormalizeKey(classInfo, id));
            if (row == null) return null;
            if (found != null) { Populate(found, found.ClassInfo, row); return found; }
            var obj = Materialize(classInfo, row);
            return obj.ClassInfo.IsAssignableTo(classInfo) ? obj : null;
        }
        public object GetObjectByKey(Type classType, object id) => GetObjectByKey(GetClassInfo(classType), id, false);
        public object GetObjectByKey(Type classType, object id, bool alwaysGetFromDb) => GetObjectByKey(GetClassInfo(classType), id, alwaysGetFromDb);
        public ClassType GetObjectByKey<ClassType>(object id) => (ClassType)GetObjectByKey(typeof(ClassType), id);
        public ClassType GetObjectByKey<ClassType>(object id, bool alwaysGetFromDb) => (ClassType)GetObjectByKey(typeof(ClassType), id, alwaysGetFromDb);

        public ICollection GetObjectsByKey(XPClassInfo classInfo, ICollection idCollection, bool alwaysGetFromDb)
            => idCollection.Cast<object>().Select(id => GetObjectByKey(classInfo, id, alwaysGetFromDb)).Where(o => o != null).ToList();

        internal virtual List<PersistentBase> LoadAll(XPClassInfo classInfo)
        {
            var result = new List<PersistentBase>();
            foreach (var row in Store.SelectAll(this, classInfo))
            {
                var o = Materialize(classInfo, row);
                if (o.ClassInfo.IsAssignableTo(classInfo)) result.Add(o);
            }
            return result;
        }

        /// <summary>
        /// selectDeleted, which in XPO also returns objects marked as deleted by deferred deletion,
        /// and force are both ignored in this stub.
        /// </summary>
        public virtual ICollection GetObjects(XPClassInfo classInfo, CriteriaOperator criteria, SortingCollection sorting, int topSelectedRecords, bool selectDeleted, bool force)
            => Query(classInfo, criteria, sorting, 0, topSelectedRecords, false);
        public ICollection GetObjects(XPClassInfo classInfo, CriteriaOperator criteria, SortingCollection sorting, int skipSelectedRecords, int topSelectedRecords, bool selectDeleted, bool force)
            => Query(classInfo, criteria, sorting, skipSelectedRecords, topSelectedRecords, false);
        public ICollection GetObjects(Type classType, CriteriaOperator criteria) => Query(GetClassInfo(classType), criteria, null, 0, 0, false);

        internal List<object> Query(XPClassInfo classInfo, CriteriaOperator criteria, SortingCollection sorting, int skip, int top, bool inTransaction)
        {
            CheckDisposed();
            // Every row of the class is loaded, and criteria, sorting, skip and top are then
            // applied in memory, unlike XPO, which passes them to the database as part of the
            // query.
            IEnumerable<PersistentBase> items = LoadAll(classInfo).Where(o => !o.IsDeleted);
            if (inTransaction) items = items.Concat(_newObjects.Where(o => !o.IsDeleted && o.ClassInfo.IsAssignableTo(classInfo)));
            var eval = new CriteriaEvaluator { Session = this };
            var list = items.Where(o => eval.Fit(criteria, o)).Cast<object>().ToList();
            list = Sort(list, sorting, eval);
            if (skip > 0) list = list.Skip(skip).ToList();
            if (top > 0) list = list.Take(top).ToList();
            return list;
        }

        internal static List<object> Sort(List<object> list, IEnumerable<SortProperty> sorting, CriteriaEvaluator eval)
        {
            var sorts = sorting?.Where(s => s != null && s.Property is not null).ToList();
            if (sorts == null || sorts.Count == 0) return list;
            var comparer = Comparer<object>.Create((a, b) =>
            {
                foreach (var s in sorts)
                {
                    var va = eval.Evaluate(s.Property, a); var vb = eval.Evaluate(s.Property, b);
                    int c = va == null ? (vb == null ? 0 : -1) : vb == null ? 1 : eval.Compare(va, vb) ?? 0;
                    if (c != 0) return s.Direction == SortingDirection.Descending ? -c : c;
                }
                return 0;
            });
            return list.OrderBy(x => x, comparer).ToList();
        }

        public object FindObject(XPClassInfo classInfo, CriteriaOperator criteria) => FindObject(classInfo, criteria, false);
        /// <summary>
        /// selectDeleted is ignored in this stub.
        /// </summary>
        public virtual object FindObject(XPClassInfo classInfo, CriteriaOperator criteria, bool selectDeleted) => Query(classInfo, criteria, null, 0, 1, false).FirstOrDefault();
        public object FindObject(Type classType, CriteriaOperator criteria) => FindObject(GetClassInfo(classType), criteria);
        public object FindObject(Type classType, CriteriaOperator criteria, bool selectDeleted) => FindObject(GetClassInfo(classType), criteria, selectDeleted);
        public object FindObject(PersistentCriteriaEvaluationBehavior behavior, Type classType, CriteriaOperator criteria)
            => Query(GetClassInfo(classType), criteria, null, 0, 1, behavior == PersistentCriteriaEvaluationBehavior.InTransaction).FirstOrDefault();
        public ClassType FindObject<ClassType>(CriteriaOperator criteria) => (ClassType)FindObject(typeof(ClassType), criteria);
        public ClassType FindObject<ClassType>(CriteriaOperator criteria, bool selectDeleted) => (ClassType)FindObject(typeof(ClassType), criteria, selectDeleted);
        public ClassType FindObject<ClassType>(PersistentCriteriaEvaluationBehavior behavior, CriteriaOperator criteria) => (ClassType)FindObject(behavior, typeof(ClassType), criteria);

        public object Evaluate(XPClassInfo classInfo, CriteriaOperator expression, CriteriaOperator criteria)
            => EvaluateCore(classInfo, expression, criteria, false);
        public object Evaluate(Type objectType, CriteriaOperator expression, CriteriaOperator criteria) => Evaluate(GetClassInfo(objectType), expression, criteria);
        public object Evaluate<ClassType>(CriteriaOperator expression, CriteriaOperator criteria) => Evaluate(typeof(ClassType), expression, criteria);
        public object Evaluate(XPClassInfo classInfo, PersistentCriteriaEvaluationBehavior behavior, CriteriaOperator expression, CriteriaOperator criteria)
            => EvaluateCore(classInfo, expression, criteria, behavior == PersistentCriteriaEvaluationBehavior.InTransaction);
        public object Evaluate(Type objectType, PersistentCriteriaEvaluationBehavior behavior, CriteriaOperator expression, CriteriaOperator criteria)
            => Evaluate(GetClassInfo(objectType), behavior, expression, criteria);
        public object Evaluate<ClassType>(PersistentCriteriaEvaluationBehavior behavior, CriteriaOperator expression, CriteriaOperator criteria)
            => Evaluate(typeof(ClassType), behavior, expression, criteria);

        object EvaluateCore(XPClassInfo classInfo, CriteriaOperator expression, CriteriaOperator criteria, bool inTransaction)
        {
            var objects = Query(classInfo, criteria, null, 0, 0, inTransaction);
            var eval = new CriteriaEvaluator { Session = this, TopLevelSet = objects };
            if (expression is AggregateOperand a && a.IsTopLevel) return eval.Evaluate(expression, null);
            return objects.Count == 0 ? null : eval.Evaluate(expression, objects[0]);
        }

        public void PreFetch(XPClassInfo classInfo, IEnumerable objects, params string[] properties)
        {
            foreach (var name in properties)
            {
                var m = classInfo.FindMember(name);
                if (m == null) continue;
                // This stub only reads each named member once per object, while XPO loads the
                // named members for all the objects in batched queries.
                foreach (var o in objects) m.GetValue(o) ?.ToString();
            }
        }
        public void PreFetch(IEnumerable objects, XPMemberInfo collectionMember, IEnumerable collectionContents)
        {
            var partner = collectionMember.GetAssociatedMember();
            if (partner == null) return;
            var byOwner = collectionContents.Cast<object>().GroupBy(c => partner.GetValue(c)).Where(g => g.Key != null).ToDictionary(g => g.Key, g => g.ToList());
            foreach (PersistentBase o in objects.Cast<object>().OfType<PersistentBase>())
            {
                var coll = collectionMember.GetValue(o) as XPBaseCollection;
                coll?.SetLoaded(byOwner.TryGetValue(o, out var items) ? items : new List<object>());
            }
        }

        // ---------- direct SQL ----------
        public object ExecuteScalar(string sql) => Store.ExecuteScalar(sql, null, null);
        public object ExecuteScalar(string sql, QueryParameterCollection parameters) => Store.ExecuteScalar(sql, null, parameters?.Select(p => p?.Value).ToArray());
        public object ExecuteScalar(string sql, string[] parameterNames, object[] parameterValues) => Store.ExecuteScalar(sql, parameterNames, parameterValues);
        public object ExecuteScalar(string sql, string[] parameterNames, QueryParameterCollection parameters) => Store.ExecuteScalar(sql, parameterNames, parameters?.Select(p => p?.Value).ToArray());
        public int ExecuteNonQuery(string sql) => Store.ExecuteNonQuery(sql, null, null);
        public int ExecuteNonQuery(string sql, QueryParameterCollection parameters) => Store.ExecuteNonQuery(sql, null, parameters?.Select(p => p?.Value).ToArray());
        public int ExecuteNonQuery(string sql, string[] parameterNames, object[] parameterValues) => Store.ExecuteNonQuery(sql, parameterNames, parameterValues);
        public int ExecuteNonQuery(string sql, string[] parameterNames, QueryParameterCollection parameters) => Store.ExecuteNonQuery(sql, parameterNames, parameters?.Select(p => p?.Value).ToArray());
        public SelectedData ExecuteQuery(string sql) => Store.ExecuteQuery(sql, null, null, false);
        public SelectedData ExecuteQuery(string sql, QueryParameterCollection parameters) => Store.ExecuteQuery(sql, null, parameters?.Select(p => p?.Value).ToArray(), false);
        public SelectedData ExecuteQuery(string sql, string[] parameterNames, QueryParameterCollection parameters) => Store.ExecuteQuery(sql, parameterNames, parameters?.Select(p => p?.Value).ToArray(), false);
        public SelectedData ExecuteQuery(string sql, string[] parameterNames, object[] parameterValues) => Store.ExecuteQuery(sql, parameterNames, parameterValues, false);
        public virtual SelectedData ExecuteQueryWithMetadata(string sql) => Store.ExecuteQuery(sql, null, null, true);
        public SelectedData ExecuteQueryWithMetadata(string sql, string[] parameterNames, object[] parameterValues) => Store.ExecuteQuery(sql, parameterNames, parameterValues, true);
        public SelectedData ExecuteQueryWithMetadata(string sql, string[] parameterNames, QueryParameterCollection parameters) => Store.ExecuteQuery(sql, parameterNames, parameters?.Select(p => p?.Value).ToArray(), true);
        public SelectedData ExecuteSproc(string sprocName, params OperandValue[] parameters) => Store.ExecuteSproc(sprocName, parameters);
        public SelectedData ExecuteSprocParametrized(string sprocName, params OperandValue[] parameters) => Store.ExecuteSproc(sprocName, parameters);
    }

    public class UnitOfWork : Session
    {
        public UnitOfWork() : base() { SetInTransaction(true); }
        public UnitOfWork(IDataLayer layer) : base(layer) { SetInTransaction(true); }
        public UnitOfWork(IDataLayer layer, params IDisposable[] disposeOnDisconnect) : base(layer) { SetInTransaction(true); }
        protected UnitOfWork(Session parent) : base(parent) { SetInTransaction(true); }
        internal override bool KeepsTransaction => true;
        public virtual void CommitChanges() => CommitTransaction();
        public void ReloadChangedObjects() { foreach (var o in GetObjectsToSave().Cast<object>().ToList()) Reload(o); }
    }

    public class NestedUnitOfWork : UnitOfWork
    {
        readonly Dictionary<PersistentBase, PersistentBase> _toParent = new();
        readonly Dictionary<PersistentBase, PersistentBase> _fromParent = new();

        public NestedUnitOfWork(Session parent) : base(parent) { Parent = parent; TrackPropertiesModifications = parent?.TrackPropertiesModifications ?? false; }
        public Session Parent { get; }

        public T GetNestedObject<T>(T obj) => (T)GetNestedObject((object)obj);
        public object GetNestedObject(object obj)
        {
            if (obj is not PersistentBase p) return obj;
            if (p.Session == this) return p;
            if (_fromParent.TryGetValue(p, out var n)) return n;
            loadingCounter++;
            PersistentBase copy;
            try { copy = (PersistentBase)p.ClassInfo.CreateObject(this); } finally { loadingCounter--; }
            _fromParent[p] = copy; _toParent[copy] = p;
            if (Parent.IsNewObject(p)) RegisterNestedNew(copy);
            CopyValues(p, copy, o => GetNestedObject(o));
            copy.CallOnLoaded();
            return copy;
        }
        public T GetParentObject<T>(T obj) => (T)GetParentObject((object)obj);
        public object GetParentObject(object obj)
        {
            if (obj is not PersistentBase p) return obj;
            if (p.Session != this) return p;
            return _toParent.TryGetValue(p, out var parent) ? parent : null;
        }

        void RegisterNestedNew(PersistentBase copy) { }

        static void CopyValues(PersistentBase from, PersistentBase to, Func<object, object> map)
        {
            to.BeginLoad();
            try
            {
                foreach (var m in from.ClassInfo.PersistentProperties.Cast<XPMemberInfo>())
                {
                    var v = m.GetValue(from);
                    m.SetValue(to, m.ReferenceType != null ? map(v) : v);
                }
            }
            finally { to.EndLoad(); }
        }

        internal override Dictionary<string, object> LoadRow(XPClassInfo ci, object key) => null;

        public override object GetObjectByKey(XPClassInfo classInfo, object id, bool alwaysGetFromDb)
        {
            var local = FromIdentityNested(classInfo, id);
            if (local != null) return local;
            return GetNestedObject(Parent.GetObjectByKey(classInfo, id, alwaysGetFromDb));
        }

        PersistentBase FromIdentityNested(XPClassInfo ci, object id)
        {
            var key = NormalizeKey(ci, id);
            return _fromParent.Values.FirstOrDefault(o => o.ClassInfo.IsAssignableTo(ci) && Equals(NormalizeKey(o.ClassInfo, o.ClassInfo.GetId(o)), key) && !IsNewObject(o));
        }

        internal override List<PersistentBase> LoadAll(XPClassInfo classInfo)
            => Parent.Query(classInfo, null, null, 0, 0, false).Select(o => (PersistentBase)GetNestedObject(o)).ToList();

        public override void Reload(object theObject, bool forceAggregatesReload)
        {
            if (theObject is PersistentBase p && _toParent.TryGetValue(p, out var parent)) CopyValues(parent, p, o => GetNestedObject(o));
        }

        internal override void Flush()
        {
            var toSave = GetObjectsToSave().Cast<PersistentBase>().ToList();
            foreach (var o in toSave) o.CallOnSaving();
            var created = new Dictionary<PersistentBase, PersistentBase>();
            object ToParent(object v)
            {
                if (v is not PersistentBase p || p.Session != this) return v;
                if (_toParent.TryGetValue(p, out var parent)) return parent;
                if (created.TryGetValue(p, out var c)) return c;
                c = (PersistentBase)p.ClassInfo.CreateObject(Parent);
                created[p] = c; _toParent[p] = c; _fromParent[c] = p;
                return c;
            }
            foreach (var o in toSave)
            {
                var target = (PersistentBase)ToParent(o);
                foreach (var m in o.ClassInfo.PersistentProperties.Cast<XPMemberInfo>())
                {
                    if (m.IsKey && m.IsAutoGenerate && created.ContainsKey(o)) continue;
                    m.SetValue(target, m.ReferenceType != null ? ToParent(m.GetValue(o)) : m.GetValue(o));
                }
                Parent.Save(target);
            }
            foreach (var o in GetObjectsToDelete().Cast<PersistentBase>())
                if (_toParent.TryGetValue(o, out var parent)) Parent.Delete(parent);
            foreach (var o in toSave) { o.ClearModifications(); o.CallOnSaved(); }
            ClearLists();
        }
    }

    internal sealed class XPMemberDescriptor : PropertyDescriptor
    {
        readonly XPMemberInfo _m;
        public XPMemberDescriptor(XPMemberInfo m) : base(m.Name, null) { _m = m; }
        public override Type ComponentType => _m.Owner.ClassType ?? typeof(object);
        public override bool IsReadOnly => _m.IsReadOnly;
        public override Type PropertyType => _m.MemberType;
        public override bool CanResetValue(object component) => false;
        public override object GetValue(object component) => component == null ? null : _m.GetValue(component);
        public override void ResetValue(object component) { }
        public override void SetValue(object component, object value) => _m.SetValue(component, value);
        public override bool ShouldSerializeValue(object component) => false;
    }
}
