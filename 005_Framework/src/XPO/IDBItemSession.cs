/*
 * Describes session operations over a DevExpress XPO IDataLayer. Callers load objects by class
 * info, criteria or key, then either commit through CommitChanges or CommitTransaction or discard
 * through RollbackTransaction or DropChanges. A save list of pending objects can be read, pruned
 * or cleared. The session is IDisposable, so whoever creates it must dispose it.
 */
using System;
using System.Collections;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using Framework.Interfaces;

namespace Framework.XPO;

public interface IDBItemSession : IDisposable
{
    int DefaultMinorID { get; set; }

    IDataLayer DataLayer { get; }

    void ClearSaveList(bool clearOnlyExistObjects = true);

    void RemoveDBItemFromSaveList<T>(T rowToRemove) where T : BaseDBItem;

    void CommitChanges();

    void CommitTransaction();

    void RollbackTransaction();

    void Delete(object theObject);

    ICollection GetObjects(XPClassInfo classInfo, CriteriaOperator criteria, SortingCollection sorting, int topSelectedRecords, bool selectDeleted, bool force);

    XPClassInfo GetClassInfo<ClassType>();

    XPClassInfo GetClassInfo(Type classType);

    ClassType GetObjectByKey<ClassType>(object id);

    object GetObjectByKey(Type classType, object id);

    ClassType FindObject<ClassType>(CriteriaOperator criteria);

    object FindObject(Type classType, CriteriaOperator criteria);

    object FindObject(XPClassInfo classInfo, CriteriaOperator criteria);

    void RemoveFromSaveList(object theObject);

    void Reload(object theObject);

    ICollection GetObjectsToSave();

    bool IsNewObject(object theObject);

    void DropChanges();

    void DropIdentityMap();

    SelectedData ExecuteQueryWithMetadata(string sql);
}
