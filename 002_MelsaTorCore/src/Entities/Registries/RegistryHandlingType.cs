/*
 * Maps the dbo.tblRegistryHandlingType table to an XPO persistent class, with optimistic locking
 * off and deletion done at once rather than deferred. Its only own member is the key, which
 * forwards to the inherited RecordId.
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
    [Persistent("dbo.tblRegistryHandlingType")]
    [OptimisticLocking(false)]
    [DeferredDeletion(false)]
    [GenericTableProperties(GenericTableCategory.Registry)]
    [LicensedModule("secretariat")]
    [HelpPage("tables", "registry-handling-type")]
    public class RegistryHandlingType : GenericDBItem
    {
        [Key(true)]
        [MemberDesignTimeVisibility(false)]
        public int RegistryHandlingTypeId
        {
            get => RecordId;
            set => RecordId = value;
        }

        public RegistryHandlingType() { }
        public RegistryHandlingType(Session session) : base(session) { }
    }
}
