/*
 * Records which employee holds an equipment item from DateStart until an optional DateEnd. A null
 * DateEnd marks an assignment as still open. New instances start on today's date. When an open
 * assignment is saved, OnSaving closes every other open assignment of the same equipment that
 * started earlier, ending each on this one's start date. The non-persistent RowId and Name
 * properties expose the linked equipment and employee as integer keys and display text.
 */
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.XPO;
using MelsaTor.Core.Entities.Transactors;
using System;
using System.Linq;
using EquipmentAssignmentResources = MelsaTor.Core.Localization.Entities.Equipment.EquipmentAssignment;

namespace MelsaTor.Core.Entities.Equipment
{
    [Persistent("dbo.tblEquipmentAssignment")]
    [OptimisticLocking(false)]
    [DeferredDeletion(false)]
    [ClassSettings(false, "SvgImages/XAF/Action_Change_State.svg", nameof(EquipmentAssignmentId))]
    [LicensedModule("secretariat")]
    [HelpPage("equipment", "assignments")]
    public class EquipmentAssignment : StampedDBItem
    {
        [Key(true), MemberDesignTimeVisibility(false)]
        public int EquipmentAssignmentId
        {
            get => RecordId;
            set => RecordId = value;
        }

        #region Asset_Info

        /// <summary>
        /// Holds the Equipment object itself, not a number. OnSaving reaches sibling assignments
        /// through the Assignments collection on that object.
        /// </summary>
        [PropertySettings("EquipmentRowId", "EquipmentName", true, true, order: 1)]
        [Association("FK_tblEquipmentAssignment_tblEquipment")]
        [Lookup(DisplayProperty = nameof(Equipment.Header))]
        public Equipment EquipmentId
        {
            get => GetPropertyValue<Equipment>(nameof(EquipmentId));
            set => SetPropertyValue(nameof(EquipmentId), value);
        }

        /// <summary>
        /// Employee link with no Association, so no collection on the employee side is kept in
        /// step.
        /// </summary>
        [PropertySettings("EmployeeRowId", "EmployeeName", true, true, order: 2)]
        [Lookup(DisplayProperty = nameof(Employee.Header))]
        public Employee EmployeeId
        {
            get => GetPropertyValue<Employee>(nameof(EmployeeId));
            set => SetPropertyValue(nameof(EmployeeId), value);
        }

        #endregion Asset_Info

        #region Details

        [PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.Descending, order: 3),
         LocalizedDescription(nameof(DateStart), typeof(EquipmentAssignmentResources))]
        public DateTime DateStart
        {
            get => GetPropertyValue<DateTime>(nameof(DateStart));
            set => SetPropertyValue(nameof(DateStart), value);
        }

        /// <summary>
        /// Null means the equipment is still with the employee. OnSaving both tests this and sets
        /// it on older records.
        /// </summary>
        [PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.Descending, order: 4),
         LocalizedDescription(nameof(DateEnd), typeof(EquipmentAssignmentResources))]
        public DateTime? DateEnd
        {
            get => GetPropertyValue<DateTime?>(nameof(DateEnd));
            set => SetPropertyValue(nameof(DateEnd), value);
        }

        [PropertySettings("", true, true, order: 5),
         LocalizedDescription(nameof(Notes), typeof(EquipmentAssignmentResources))]
        public string Notes
        {
            get => GetPropertyValue<string>(nameof(Notes));
            set => SetPropertyValue(nameof(Notes), value);
        }

        #endregion Details

        /// <summary>
        /// Equipment header, a space, then employee header. A missing link adds nothing, so only a
        /// single space separates or trails the remaining part.
        /// </summary>
        public override string Header => EquipmentName + " " + EmployeeName;

        /// <summary>
        /// The IsLoading check keeps the default from overwriting the stored DateStart when an
        /// existing record is loaded.
        /// </summary>
        public EquipmentAssignment()
        {
            if (!IsLoading)
                DateStart = DateTime.Today;
        }

        public EquipmentAssignment(Session session) : base(session)
        {
            if (!IsLoading)
                DateStart = DateTime.Today;
        }

        /// <summary>
        /// Suppose an open assignment started five days before this one, and this one is saved with
        /// no DateEnd. The older record gets DateEnd equal to this DateStart and is saved. Open
        /// assignments that start on the same day or later are left untouched. Deleted or already
        /// closed records trigger nothing.
        /// </summary>
        protected override void OnSaving()
        {
            base.OnSaving();

            // Close any open assignment for this equipment (no return date, started earlier than this one)
            if (!IsDeleted && DateEnd is null && EquipmentId is not null)
                foreach (var prev in EquipmentId.Assignments
                    .Where(a => a != this && !a.IsDeleted && a.DateEnd == null && a.DateStart < DateStart)
                    .ToList())
                {
                    prev.DateEnd = DateStart;
                    prev.Save();
                }
        }

        #region Non_Persistent

        /// <summary>
        /// Integer view of the equipment link. The getter returns the linked equipment's key. The
        /// setter loads the Equipment with that key from this object's session. Its name appears as
        /// a string in EquipmentId's PropertySettings.
        /// </summary>
        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public int? EquipmentRowId
        {
            get => EquipmentId?.EquipmentId;
            set => EquipmentId = Session.GetObjectByKey<Equipment>(value);
        }

        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public string EquipmentName => EquipmentId?.Header;

        /// <summary>
        /// Same pattern as EquipmentRowId, keyed by the employee's TransactorId.
        /// </summary>
        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public int? EmployeeRowId
        {
            get => EmployeeId?.TransactorId;
            set => EmployeeId = Session.GetObjectByKey<Employee>(value);
        }

        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public string EmployeeName => EmployeeId?.Header;

        #endregion Non_Persistent
    }
}
