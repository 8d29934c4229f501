using Framework.Attributes;

namespace MelsaTor.Core.Common.Enums
{
    /// <summary>
    /// Lifecycle of an Equipment Maintenance record
    /// </summary>
    [LocalizedDescription(nameof(EquipmentMaintenanceStatus), typeof(Localization.Common.Enums))]
    public enum EquipmentMaintenanceStatus
    {
        /// <summary>
        /// EquipmentMaintenanceStatus Scheduled note - maintenance is scheduled
        /// </summary>
        [LocalizedDescription(nameof(EquipmentMaintenanceStatus) + "_" + nameof(Scheduled), typeof(Localization.Common.Enums))]
        Scheduled = 0,

        /// <summary>
        /// EquipmentMaintenanceStatus Pending note - maintenance is pending
        /// </summary>
        [LocalizedDescription(nameof(EquipmentMaintenanceStatus) + "_" + nameof(Pending), typeof(Localization.Common.Enums))]
        Pending = 1,

        /// <summary>
        /// EquipmentMaintenanceStatus Completed note - the work was carried out
        /// </summary>
        [LocalizedDescription(nameof(EquipmentMaintenanceStatus) + "_" + nameof(Completed), typeof(Localization.Common.Enums))]
        Completed = 2,

        /// <summary>
        /// EquipmentMaintenanceStatus Canceled note - the work will not take place
        /// </summary>
        [LocalizedDescription(nameof(EquipmentMaintenanceStatus) + "_" + nameof(Canceled), typeof(Localization.Common.Enums))]
        Canceled = 3
    }
}
