/*
 * Defines the work relationship lookup table, which XPO persists to dbo.tblWorkRelationship and
 * lists under the Members generic tables. It declares only its key.
 */
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.XPO;
using MelsaTor.Core.Common.CustomAttributes;
using MelsaTor.Core.Common.Enums;

namespace MelsaTor.Core.Entities.Satellites
{

    [Persistent("dbo.tblWorkRelationship")]
    [OptimisticLocking(false), DeferredDeletion(false)]
    [GenericTableProperties(GenericTableCategory.Members)]
    [HelpPage("tables", "work-relationship")]
    public class WorkRelationship : GenericDBItem
    {

        /// <summary>
        /// Aliases the inherited RecordId as the key.
        /// </summary>
        [Key(true), MemberDesignTimeVisibility(false)]
        public int WorkRelationshipId
        {
            get => RecordId;
            set => RecordId = value;
        }

        // [1] Constructors
        public WorkRelationship() { }

        public WorkRelationship(Session session) : base(session) { }

    }

}
