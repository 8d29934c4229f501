/*
 * Persistent lookup table of registry folders mapped to dbo.tblRegistryFolder, which Registry
 * references through RegistryFolderId and binds by key through its RowId and Name members.
 */
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.XPO;
using MelsaTor.Core.Common.CustomAttributes;
using MelsaTor.Core.Common.Enums;

namespace MelsaTor.Core.Entities.Registries
{
    [Persistent("dbo.tblRegistryFolder")]
    [OptimisticLocking(false)]
    [DeferredDeletion(false)]
    [GenericTableProperties(GenericTableCategory.Registry)]
    [LicensedModule("secretariat")]
    [HelpPage("tables", "registry-folder")]
    public class RegistryFolder : GenericDBItem
    {
        /// <summary>
        /// Database-generated key, exposed under this name over the inherited RecordId.
        /// </summary>
        [Key(true), MemberDesignTimeVisibility(false)]
        public int RegistryFolderId
        {
            get => RecordId;
            set => RecordId = value;
        }

        public RegistryFolder() : base()
        {
        }

        public RegistryFolder(Session session) : base(session)
        {
        }
    }
}
