/*
 * Logs a maintenance event for an equipment item. Each event records the employee involved, the
 * date, an optional cost, an optional next due date, a status and notes. New instances default
 * Date to today. Each record joins its equipment through the
 * FK_tblEquipmentMaintenance_tblEquipment association. The non-persistent RowId and Name
 * properties expose the equipment and employee links as integer keys and display text.
 */
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.XPO;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Transactors;
using System;
using EquipmentMaintenanceResources = MelsaTor.Core.Localization.Entities.Equipment.EquipmentMaintenance;

namespace MelsaTor.Core.Entities.Equipment
{
    [Persistent("dbo.tblEquipmentMaintenance")]
    [OptimisticLocking(false)]
    [DeferredDeletion(false)]
    [ClassSettings(false, "SvgImages/Outlook Inspired/Customization.svg", nameof(Date))]
    [LicensedModule("secretariat")]
    [HelpPage("equipment", "maintenance")]
    public class EquipmentMaintenance : StampedDBItem
    {
        [Key(true), MemberDesignTimeVisibility(false)]
        public int EquipmentMaintenanceId
        {
            get => RecordId;
            set => RecordId = value;
        }


        #region Asset_Info
        /// <summary>
        /// Holds the Equipment object itself. The association name ties this reference to the
        /// matching collection on Equipment.
        /// </summary>
        [PropertySettings("EquipmentRowId", "EquipmentName", true, true, order: 1)]
        [Association("FK_tblEquipmentMaintenance_tblEquipment")]
        [Lookup(DisplayProperty = nameof(Equipment.Header))]
        public Equipment EquipmentId
        {
            get => GetPropertyValue<Equipment>(nameof(EquipmentId));
            set => SetPropertyValue(nameof(EquipmentId), value);
        }

        /// <summary>
        /// Employee reference without an Association, so the employee side keeps no list of
        /// maintenance records.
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
        /// <summary>
        /// Date of the maintenance event. Header also uses it.
        /// </summary>
        [PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.Descending, order: 3),
        LocalizedDescription(nameof(Date), typeof(EquipmentMaintenanceResources))]
        public DateTime Date
        {
            get => GetPropertyValue<DateTime>(nameof(Date));
            set => SetPropertyValue(nameof(Date), value);
        }

        /// <summary>
        /// Nullable, so a record can exist without any cost entered.
        /// </summary>
        [PropertySettings("", true, true, order: 4),
        LocalizedDescription(nameof(Amount), typeof(EquipmentMaintenanceResources))]
        public decimal? Amount
        {
            get => GetPropertyValue<decimal?>(nameof(Amount));
            set => SetPropertyValue(nameof(Amount), value);
        }

        /// <summary>
        /// Nullable and independent of Date. Nothing here checks that it falls after Date or fills
        /// it in.
        /// </summary>
        [PropertySettings("", true, true, order: 5),
        LocalizedDescription(nameof(NextDate), typeof(EquipmentMaintenanceResources))]
        public DateTime? NextDate
        {
            get => GetPropertyValue<DateTime?>(nameof(NextDate));
            set => SetPropertyValue(nameof(NextDate), value);
        }

        /// <summary>
        /// Current state of this maintenance event, as an EquipmentMaintenanceStatus value.
        /// </summary>
        [PropertySettings("", true, true, order: 6)]
        public EquipmentMaintenanceStatus Status
        {
            get => GetPropertyValue<EquipmentMaintenanceStatus>(nameof(Status));
            set => SetPropertyValue(nameof(Status), value);
        }

        [PropertySettings("", true, true, order: 7),
        LocalizedDescription(nameof(Notes), typeof(EquipmentMaintenanceResources))]
        public string Notes
        {
            get => GetPropertyValue<string>(nameof(Notes));
            set => SetPropertyValue(nameof(Notes), value);
        }
        #endregion Details

        /// <summary>
        /// Equipment header followed by the date as two-digit day, two-digit month and four-digit
        /// year, joined by literal hyphens whatever the culture. A missing equipment leaves a
        /// leading space.
        /// </summary>
        public override string Header => EquipmentName + " " + Date.ToString("dd-MM-yyyy");


        /// <summary>
        /// The IsLoading check keeps the default from replacing the stored Date when an existing
        /// record is loaded.
        /// </summary>
        public EquipmentMaintenance()
        { if (!IsLoading) Date = System.DateTime.Today; }

        public EquipmentMaintenance(Session session) : base(session)
        { if (!IsLoading) Date = System.DateTime.Today; }


        #region Non_Persistent

        /// <summary>
        /// Integer view of the equipment link. The getter reads the equipment's key. The setter
        /// loads the Equipment with that key from this object's session. Its name appears as a
        /// string in EquipmentId's PropertySettings.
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
        /// Integer view of the employee link, keyed by TransactorId and resolved through the same
        /// session.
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
