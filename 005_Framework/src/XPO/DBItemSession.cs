/*
 * Wraps the unit of work used for top-level saves so that each commit runs automations around the
 * database write. CommitTransaction takes the BaseDBItem objects from the save list and runs the
 * before-save automations, refusing the save if any fail. It then writes each item's change log,
 * commits through the base class, and runs the after-save and after-save-new automations. The
 * class also raises HasChangesChanged whenever HasChanges is set, lets a subscriber take over
 * failed commits, and forwards every IDBItemSession member to the UnitOfWork base.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Framework.Automations;
using Framework.EventArguments;
using Framework.Exceptions;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Helpers;
using DevExpress.Xpo.Logger;
using DevExpress.Xpo.Metadata;

namespace Framework.XPO
{
    public class DBItemSession : UnitOfWork, IDBItemSession
    {
        public int DefaultMinorID { get; set; }

        public InvokeDelegate ActionBeforeCommitTransaction;

        /// <summary>
        /// Written only by the HasChanges setter.
        /// </summary>
        private bool _hasChanges;
        public event EventHandler HasChangesChanged;
        public event OnFailedTransactionEventHandler OverrideOnFailedCommitTransaction;

        public bool IsDisposed { get; set; }

        public bool HoldCheckObjectChanges { get; set; }

        public bool DisposeAfterUse { get; set; }

        public bool HasChanges
        {
            get
            {
                return _hasChanges;
            }
            // Raises HasChangesChanged on every assignment, including one that leaves the value
            // unchanged.
            set
            {
                _hasChanges = value;

                if (HasChangesChanged != null)
                {
                    HasChangesChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Do not call commit changes in the event.
        /// </summary>
        public override void CommitTransaction()
        {
            // Materialized once, so the same snapshot drives the automations, the change-log step
            // and the new-item list. Save-list objects that are not BaseDBItem are still committed
            // but get no automations or change log.
            var itemsToSave = GetObjectsToSave().OfType<BaseDBItem>().ToList();

            // Execute "before save" automations
            var failedAutomations = new List<string>();
            // Failures are collected in failedAutomations; if the list is non-empty, the save is
            // refused before the change logs or the base commit run.
            ExecuteAutomations(itemsToSave, AutomationEvent.BeforeSave, failedAutomations);
            if (failedAutomations.Count > 0)
            {
                // Duplicate names are removed and the rest joined with "», «", so failures A, B, A
                // give the message A», «B.
                throw new SaveRefusedException(string.Join("», «", failedAutomations.Distinct()));
            }

            // Captured before the base commit, so the after-save-new automations get the items
            // that entered this save as new.
            var newItems = itemsToSave.Where(item => IsNewObject(item)).ToList();

            itemsToSave.ForEach(item => item.SaveChangeLog());

            // Change logs are saved for every item before the base commit starts.
            base.CommitTransaction();

            // Execute "after save" automations
            ExecuteAutomations(itemsToSave, AutomationEvent.AfterSave);

            // Execute "after save new" automations
            ExecuteAutomations(newItems, AutomationEvent.AfterSaveNew);
        }

        /// <summary>
        /// Runs the automations for one event on each item, and does nothing when
        /// GlobalVariables.Customer is null. Only the before-save call passes a failed collection;
        /// the after-save calls pass null.
        /// </summary>
        private static void ExecuteAutomations(List<BaseDBItem> items, AutomationEvent automationEvent, ICollection<string> failed = null)
        {
            if (GlobalVariables.Customer == null)
            {
                return;
            }
            items.ForEach(item =>
            {
                // Do not execute automations for objects that have been deleted.
                try
                {
                    // An item whose session has been disposed can throw on IsDeleted; such items
                    // are skipped in the same way as deleted ones.
                    if (item.IsDeleted)
                    {
                        return;
                    }
                }
                catch (ObjectDisposedException)
                {
                    return;
                }

                AutomationHelper.ExecuteAutomations(AutomationType.Automation, item, automationEvent, failed: failed);
            });
        }

        public void RemoveDBItemsFromSaveList<T>(IEnumerable<T> rowsToRemove) where T : BaseDBItem
        {
            // Null or empty input does nothing; otherwise the rows are copied to a list before
            // each one is removed.
            if (rowsToRemove == null || !rowsToRemove.Any())
            {
                return;
            }

            rowsToRemove.ToList().ForEach(row => RemoveFromSaveList(row));
        }

        public void RemoveDBItemFromSaveList<T>(T rowToRemove) where T : BaseDBItem
        {
            this.RemoveDBItemFromSaveListBase(rowToRemove);
        }

        public void ClearSaveList(bool clearOnlyExistObjects = true)
        {
            this.ClearSaveListBase(clearOnlyExistObjects);
        }

        /// <summary>
        /// Both constructors call this, so property-level modification tracking is on for every
        /// instance.
        /// </summary>
        private void Initialize()
        {
            this.TrackPropertiesModifications = true;
        }

        /// <summary>
        /// When a handler is subscribed, it receives the exception and the result becomes true
        /// whatever the base returned. With no handler, the base result stands.
        /// </summary>
        protected override bool OnFailedCommitTransaction(Exception ex)
        {
            bool result = base.OnFailedCommitTransaction(ex);
            if (OverrideOnFailedCommitTransaction != null)
            {
                OverrideOnFailedCommitTransaction(this, new FailedTransactionEventArgs(ex));
                result = true;
            }
            return result;
        }

        public bool ProcessAutomations { get; set; } = true;

        public DBItemSession()
        {
            Initialize();
        }

        public DBItemSession(IDataLayer dataLayer) : base(dataLayer)
        {
            Initialize();
        }

        /// <summary>
        /// Explicit interface members forward to UnitOfWork, so code typed against IDBItemSession
        /// reaches the base implementation.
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
