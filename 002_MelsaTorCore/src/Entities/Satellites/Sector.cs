/*
 * Maps sector records to the dbo.tblSector table through XPO, with optimistic locking disabled and
 * immediate rather than deferred deletion; only the key is declared in this class.
 */
using DevExpress.Xpo;
using Framework.XPO;
using MelsaTor.Core.Common.CustomAttributes;
using MelsaTor.Core.Common.Enums;
using Framework.Attributes;

namespace MelsaTor.Core.Entities.Satellites
{
    [Persistent("dbo.tblSector")]
    [OptimisticLocking(false)]
    [DeferredDeletion(false)]
    [GenericTableProperties(GenericTableCategory.Members)]
    [HelpPage("tables", "sector")]
    public class Sector : GenericDBItem
    {
        #region Constructors

        public Sector() : base() { }
        public Sector(Session session) : base(session) { }

        #endregion

        #region Persistent Properties

        /// <summary>
        /// SectorId is the inherited RecordId under another name, and Key(true) lets XPO generate
        /// it on insert.
        /// </summary>
        [Key(true), MemberDesignTimeVisibility(false)]
        public int SectorId
        {
            get { return base.RecordId; }
            set { base.RecordId = value; }
        }

        #endregion
    }
}
