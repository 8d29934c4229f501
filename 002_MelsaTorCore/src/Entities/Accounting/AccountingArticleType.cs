using DevExpress.Xpo;
using Framework.Attributes;
using Framework.XPO;
using MelsaTor.Core.Common.CustomAttributes;
using MelsaTor.Core.Common.Enums;
using System.Linq;

namespace MelsaTor.Core.Entities.Accounting
{
    /// <summary>
    /// Represents a type of accounting article, used to classify
    /// accounting entries within the system.
    /// </summary>
    /// <remarks>AccountingArticleType extends the generic table item model to provide specific identification for
    /// accounting-related entities. It is listed among the generic tables of the accounting category.</remarks>
    [Persistent("dbo.tblAccountingArticleType")]
    [OptimisticLocking(false)]
    [DeferredDeletion(false)]
    [GenericTableProperties(GenericTableCategory.Accounting)]
    [HelpPage("tables", "accounting-article-type")]
    public class AccountingArticleType : GenericDBItem
    {
        #region ID ..............................................................
        /// <summary>
        /// The key maps onto the shared RecordId, so the identity column and RecordId always hold
        /// the same value.
        /// </summary>
        [Key(true)]
        [MemberDesignTimeVisibility(false)]
        public int AccountingArticleTypeId
        {
            get => RecordId;
            set => RecordId = value;
        }
        #endregion

        #region Simple Stored Fields ............................................
        #endregion

        #region Lookup Stored Fields ............................................
        #endregion

        #region Simple Calculated Fields.........................................
        #endregion

        #region Non Stored Fields ...............................................
        #endregion

        #region Grid Fetching ...................................................
        #endregion

        #region Header ..........................................................
        #endregion

        #region Code (object members) ...........................................
        /// <summary>
        /// Initializes a new instance of the AccountingArticleType class.
        /// </summary>
        public AccountingArticleType()
        {
        }

        /// <summary>
        /// Objects created for persistence must use this constructor so they belong to a session;
        /// the parameterless one exists for the framework.
        /// </summary>
        public AccountingArticleType(Session session) : base(session)
        {
        }
        #endregion

        #region Overrides .......................................................
        #endregion

        #region Lookup Temporary Fields..........................................
        #endregion
    }
}
