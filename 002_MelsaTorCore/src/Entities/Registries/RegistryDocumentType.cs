/*
 * Persistent lookup table of registry document types mapped to dbo.tblRegistryDocumentType, which
 * Registry references through RegistryDocumentTypeId and binds by key through its RowId and Name
 * members.
 */
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.XPO;
using MelsaTor.Core.Common.CustomAttributes;
using MelsaTor.Core.Common.Enums;

namespace MelsaTor.Core.Entities.Registries
{
    [Persistent("dbo.tblRegistryDocumentType")]
    [OptimisticLocking(false)]
    [DeferredDeletion(false)]
    [GenericTableProperties(GenericTableCategory.Registry)]
    [LicensedModule("secretariat")]
    [HelpPage("tables", "registry-document-type")]
    public class RegistryDocumentType : GenericDBItem
    {
        /// <summary>
        /// Database-generated key, exposed under this name over the inherited RecordId.
        /// </summary>
        [Key(true), MemberDesignTimeVisibility(false)]
        public int RegistryDocumentTypeId
        {
            get => RecordId;
            set => RecordId = value;
        }

        public RegistryDocumentType() : base()
        {
        }

        public RegistryDocumentType(Session session) : base(session)
        {
        }
    }
}
