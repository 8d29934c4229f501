/*
 * Maps payment type records to the dbo.tblPaymentType table through XPO, with optimistic locking
 * disabled and deletes taking effect at once instead of being deferred; the class declares nothing
 * beyond its key.
 */
using DevExpress.Xpo;
using Framework.XPO;
using MelsaTor.Core.Common.CustomAttributes;
using MelsaTor.Core.Common.Enums;
using Framework.Attributes;

namespace MelsaTor.Core.Entities.Satellites
{
    [Persistent("dbo.tblPaymentType")]
    [OptimisticLocking(false)]
    [DeferredDeletion(false)]
    [GenericTableProperties(GenericTableCategory.Members)]
    [HelpPage("tables", "payment-type")]
    public class PaymentType : GenericDBItem
    {
        #region Constructors

        public PaymentType() : base() { }
        public PaymentType(Session session) : base(session) { }

        #endregion

        #region Persistent Properties

        /// <summary>
        /// PaymentTypeId reads and writes the inherited RecordId directly, and Key(true) makes it
        /// an XPO-generated key.
        /// </summary>
        [Key(true), MemberDesignTimeVisibility(false)]
        public int PaymentTypeId
        {
            get { return base.RecordId; }
            set { base.RecordId = value; }
        }

        #endregion
    }
}
