/*
 * Equipment status lookup entity whose only own member is its key mapped onto the inherited
 * RecordId.
 */
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.XPO;
using MelsaTor.Core.Common.CustomAttributes;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Transactors;

namespace MelsaTor.Core.Entities.Equipment
{
    [Persistent("dbo.tblEquipmentStatus")]
    [OptimisticLocking(false)]
    [DeferredDeletion(false)]
    [GenericTableProperties(GenericTableCategory.Equipment)]
    [LicensedModule("secretariat")]
    [HelpPage("tables", "equipment-status")]
    public class EquipmentStatus : GenericDBItem
    {
        /// <summary>
        /// Alias for RecordId, so setting either name changes the same key value.
        /// </summary>
        [Key(true), MemberDesignTimeVisibility(false)]
        public int EquipmentStatusId
        {
            get => RecordId;
            set => RecordId = value;
        }

        public EquipmentStatus() { }

        public EquipmentStatus(Session session) : base(session) { }
    }
}
