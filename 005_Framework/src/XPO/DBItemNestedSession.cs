/*
 * Provides a nested unit of work, opened inside another session that implements IDBItemSession,
 * that offers the same IDBItemSession surface as the top-level DBItemSession. The parent arrives
 * as the interface but is handed to the base constructor as a Session, and property-modification
 * tracking is switched on during construction. Save-list helpers delegate to the shared extension
 * methods. Each explicit interface member forwards straight to the NestedUnitOfWork
 * implementation, so callers holding only the interface get the base behaviour.
 */
using System;
using System.Collections;
using Framework.XPO;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;

namespace Framework.XPO
{
    public class DBItemNestedSession : NestedUnitOfWork, IDBItemSession
    {
        /// <summary>
        /// Null when the parent is not a DBItemSession, for example when it is itself a nested
        /// session.
        /// </summary>
        public DBItemSession ParentSession => Parent as DBItemSession;

        /// <summary>
        /// Counter held by this session alone; the GetNextMinorID extension decrements it before
        /// returning it, so it is separate from the parent's counter.
        /// </summary>
        public int DefaultMinorID { get; set; }

        public void ClearSaveList(bool clearOnlyExistObjects = true)
        {
            this.ClearSaveListBase(clearOnlyExistObjects);
        }

        public void RemoveDBItemFromSaveList<T>(T rowToRemove) where T : BaseDBItem
        {
            this.RemoveDBItemFromSaveListBase(rowToRemove);
        }

        private void Initialize()
        {
            this.TrackPropertiesModifications = true;
        }

        /// <summary>
        /// The parent is cast to Session for the base constructor; a parent that is not a Session
        /// reaches the base as null.
        /// </summary>
        public DBItemNestedSession(IDBItemSession parent) : base(parent as Session)
        {
            Initialize();
        }

        /// <summary>
        /// Explicit interface members forward to NestedUnitOfWork, so code typed against
        /// IDBItemSession reaches the base implementation.
        /// </summary>
        void IDBItemSession.CommitChanges() => base.CommitChanges();
        void IDBItemSession.Delete(object theObject) => base.Delete(theObject);
        ICollection IDBItemSession.GetObjects(XPClassInfo classInfo, CriteriaOperator criteria, SortingCollection sorting, int topSelectedRecords, bool selectDeleted, bool force) => base.GetObjects(classInfo, criteria, sorting, topSelectedRecords, selectDeleted, force);
        XPClassInfo IDBItemSession.GetClassInfo<ClassType>() => base.GetClassInfo<ClassType>();
        XPClassInfo IDBItemSession.GetClassInfo(Type classType) => base.GetClassInfo(classType);
        ClassType IDBItemSession.GetObjectByKey<ClassType>(object id) => base.GetObjectByKey<ClassType>(id);
        object IDBItemSession.GetObjectByKey(Type classType, object id) => base.GetObjectByKey(classType, id);
        ClassType IDBItemSession.FindObject<ClassType>(CriteriaOperator criteria) => base.FindObject<ClassType>(criteria);
        object IDBItemSession.FindObject(Type classType, CriteriaOperator criteria) => base.FindObject(classType, criteria);
        object IDBItemSession.FindObject(XPClassInfo classInfo, CriteriaOperator criteria) => base.FindObject(classInfo, criteria);
        void IDBItemSession.RemoveFromSaveList(object theObject) => base.RemoveFromSaveList(theObject);
        void IDBItemSession.Reload(object theObject) => base.Reload(theObject);
        ICollection IDBItemSession.GetObjectsToSave() => base.GetObjectsToSave();
        bool IDBItemSession.IsNewObject(object theObject) => base.IsNewObject(theObject);
        void IDBItemSession.DropChanges() => base.DropChanges();
        void IDBItemSession.DropIdentityMap() => base.DropIdentityMap();
        SelectedData IDBItemSession.ExecuteQueryWithMetadata(string sql) => base.ExecuteQueryWithMetadata(sql);
    }
}
