/*
 * Maps leave reason records to the dbo.tblLeaveReason table through XPO, with optimistic locking
 * disabled and deletes removing rows immediately rather than deferring them; no columns are
 * declared beyond the key.
 */
using DevExpress.Xpo;
using Framework.XPO;
using MelsaTor.Core.Common.CustomAttributes;
using MelsaTor.Core.Common.Enums;
using Framework.Attributes;

namespace MelsaTor.Core.Entities.Satellites
{
    [Persistent("dbo.tblLeaveReason")]
    [OptimisticLocking(false)]
    [DeferredDeletion(false)]
    [GenericTableProperties(GenericTableCategory.Members)]
    [HelpPage("tables", "leave-reason")]
    public class LeaveReason : GenericDBItem
    {
        #region Constructors

        public LeaveReason() : base() { }
        public LeaveReason(Session session) : base(session) { }

        #endregion

        #region Persistent Properties

        /// <summary>
        /// LeaveReasonId passes straight through to the inherited RecordId, and Key(true) marks it
        /// as an XPO-generated key.
        /// </summary>
        [Key(true), MemberDesignTimeVisibility(false)]
        public int LeaveReasonId
        {
            get { return base.RecordId; }
            set { base.RecordId = value; }
        }

        #endregion
    }
}
