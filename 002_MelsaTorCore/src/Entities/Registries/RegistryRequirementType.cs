/*
 * Maps dbo.tblRegistryRequirementType to an XPO class in the registry lookup category, without
 * optimistic locking or deferred deletion. Its single member is a key stored in the inherited
 * RecordId.
 */
#region using

using DevExpress.Xpo;
using Framework.Attributes;
using Framework.XPO;
using MelsaTor.Core.Common.CustomAttributes;
using MelsaTor.Core.Common.Enums;

#endregion

namespace MelsaTor.Core.Entities.Registries
{
    [Persistent("dbo.tblRegistryRequirementType")]
    [OptimisticLocking(false)]
    [DeferredDeletion(false)]
    [GenericTableProperties(GenericTableCategory.Registry)]
    [LicensedModule("secretariat")]
    [HelpPage("tables", "registry-requirement-type")]
    public class RegistryRequirementType : GenericDBItem
    {
        /// <summary>
        /// Key(true) lets the key be generated on save, and hiding it keeps designers from offering
        /// it for editing.
        /// </summary>
        [Key(true)]
        [MemberDesignTimeVisibility(false)]
        public int RegistryRequirementTypeId
        {
            get => RecordId;
            set => RecordId = value;
        }

        public RegistryRequirementType() { }
        public RegistryRequirementType(Session session) : base(session) { }
    }
}
