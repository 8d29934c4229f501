/*
 * Maps education level records to the dbo.tblEducationLevel table through XPO, with optimistic
 * locking off and deletion removing rows at once instead of deferring it; the class adds no
 * columns beyond its key.
 */
using DevExpress.Xpo;
using Framework.XPO;
using MelsaTor.Core.Common.CustomAttributes;
using MelsaTor.Core.Common.Enums;
using Framework.Attributes;

namespace MelsaTor.Core.Entities.Satellites
{
    [Persistent("dbo.tblEducationLevel")]
    [OptimisticLocking(false)]
    [DeferredDeletion(false)]
    [GenericTableProperties(GenericTableCategory.Members)]
    [HelpPage("tables", "education-level")]
    public class EducationLevel : GenericDBItem
    {
        #region Constructors

        public EducationLevel() : base() { }
        public EducationLevel(Session session) : base(session) { }

        #endregion

        #region Persistent Properties

        /// <summary>
        /// EducationLevelId only renames the inherited RecordId, so reading or writing it reads or
        /// writes RecordId, and Key(true) has XPO generate the value on insert.
        /// </summary>
        [Key(true), MemberDesignTimeVisibility(false)]
        public int EducationLevelId
        {
            get { return base.RecordId; }
            set { base.RecordId = value; }
        }

        #endregion
    }
}
