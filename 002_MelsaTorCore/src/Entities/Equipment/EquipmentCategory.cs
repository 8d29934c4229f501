/*
 * Equipment category lookup entity whose only own member is its key mapped onto the inherited
 * RecordId.
 */
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.XPO;
using MelsaTor.Core.Common.CustomAttributes;
using MelsaTor.Core.Common.Enums;

namespace MelsaTor.Core.Entities.Equipment
{
    [Persistent("dbo.tblEquipmentCategory")]
    [OptimisticLocking(false)]
    [DeferredDeletion(false)]
    [GenericTableProperties(GenericTableCategory.Equipment)]
    [LicensedModule("secretariat")]
    [HelpPage("tables", "equipment-category")]
    public class EquipmentCategory : GenericDBItem
    {
        /// <summary>
        /// Alias for RecordId; both names read and write the same key.
        /// </summary>
        [Key(true), MemberDesignTimeVisibility(false)]
        public int EquipmentCategoryId
        {
            get => RecordId;
            set => RecordId = value;
        }

        public EquipmentCategory() { }

        public EquipmentCategory(Session session) : base(session) { }
    }
}
