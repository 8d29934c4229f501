/*
 * Maps retirement IKA confirmation records to the dbo.tblRetirementIKAConfirmation table through
 * XPO, with optimistic locking off and deletes removing rows at once instead of deferring them; no
 * columns are declared beyond the key.
 */
using DevExpress.Xpo;
using Framework.XPO;
using MelsaTor.Core.Common.CustomAttributes;
using MelsaTor.Core.Common.Enums;
using Framework.Attributes;

namespace MelsaTor.Core.Entities.Satellites
{
    [Persistent("dbo.tblRetirementIKAConfirmation")]
    [OptimisticLocking(false)]
    [DeferredDeletion(false)]
    [GenericTableProperties(GenericTableCategory.Members)]
    [HelpPage("tables", "retirement-ika-confirmation")]
    public class RetirementIKAConfirmation : GenericDBItem
    {
        #region Constructors

        public RetirementIKAConfirmation() : base() { }
        public RetirementIKAConfirmation(Session session) : base(session) { }

        #endregion

        #region Persistent Properties

        /// <summary>
        /// RetirementIKAConfirmationId passes reads and writes through to the inherited RecordId,
        /// and Key(true) lets XPO generate it on insert.
        /// </summary>
        [Key(true), MemberDesignTimeVisibility(false)]
        public int RetirementIKAConfirmationId
        {
            get { return base.RecordId; }
            set { base.RecordId = value; }
        }

        #endregion
    }
}
