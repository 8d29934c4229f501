/*
 * Maps dbo.tblRegistryPhysicalFolder to an XPO class in the registry lookup category, with no
 * optimistic lock field and no deferred deletion. It adds only a key forwarded to the base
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
    [Persistent("dbo.tblRegistryPhysicalFolder")]
    [OptimisticLocking(false)]
    [DeferredDeletion(false)]
    [GenericTableProperties(GenericTableCategory.Registry)]
    [LicensedModule("secretariat")]
    [HelpPage("tables", "registry-physical-folder")]
    public class RegistryPhysicalFolder : GenericDBItem
    {
        [Key(true)]
        [MemberDesignTimeVisibility(false)]
        public int RegistryPhysicalFolderId
        {
            get => RecordId;
            set => RecordId = value;
        }

        public RegistryPhysicalFolder() { }
        public RegistryPhysicalFolder(Session session) : base(session) { }
    }
}
