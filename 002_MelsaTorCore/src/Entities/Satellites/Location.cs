/*
 * Maps location records to the dbo.tblLocation table through XPO, deriving from GenericTreeDBItem,
 * with optimistic locking off and immediate rather than deferred deletion; only the key is
 * declared here.
 */
using DevExpress.Xpo;
using Framework.XPO;
using MelsaTor.Core.Common.CustomAttributes;
using MelsaTor.Core.Common.Enums;
using Framework.Attributes;

namespace MelsaTor.Core.Entities.Satellites
{
    [Persistent("dbo.tblLocation")]
    [OptimisticLocking(false)]
    [DeferredDeletion(false)]
    [GenericTableProperties(GenericTableCategory.Members)]
    [HelpPage("tables", "location")]
    public class Location : GenericTreeDBItem
    {
        #region Constructors

        public Location() : base() { }
        public Location(Session session) : base(session) { }

        #endregion

        #region Persistent Properties

        /// <summary>
        /// LocationId is an alias for the inherited RecordId, and Key(true) lets XPO generate it
        /// when the row is inserted.
        /// </summary>
        [Key(true), MemberDesignTimeVisibility(false)]
        public int LocationId
        {
            get { return base.RecordId; }
            set { base.RecordId = value; }
        }

        #endregion
    }
}
