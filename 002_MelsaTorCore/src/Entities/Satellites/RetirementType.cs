/*
 * Maps retirement type records to the dbo.tblRetirementType table through XPO, with optimistic
 * locking off and deletion removing rows at once rather than deferring it; no columns are added
 * beyond the key.
 */
using DevExpress.Xpo;
using Framework.XPO;
using MelsaTor.Core.Common.CustomAttributes;
using MelsaTor.Core.Common.Enums;
using Framework.Attributes;

namespace MelsaTor.Core.Entities.Satellites
{
    [Persistent("dbo.tblRetirementType")]
    [OptimisticLocking(false)]
    [DeferredDeletion(false)]
    [GenericTableProperties(GenericTableCategory.Members)]
    [HelpPage("tables", "retirement-type")]
    public class RetirementType : GenericDBItem
    {
        #region Constructors

        public RetirementType() : base() { }
        public RetirementType(Session session) : base(session) { }

        #endregion

        #region Persistent Properties

        /// <summary>
        /// RetirementTypeId reads and writes the inherited RecordId directly, and Key(true) marks
        /// it as an XPO-generated key.
        /// </summary>
        [Key(true), MemberDesignTimeVisibility(false)]
        public int RetirementTypeId
        {
            get { return base.RecordId; }
            set { base.RecordId = value; }
        }

        #endregion
    }
}
