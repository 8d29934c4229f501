using DevExpress.Xpo;
using Framework.Attributes;
using Framework.XPO;
using MelsaTor.Core.Common.CustomAttributes;
using MelsaTor.Core.Common.Enums;
using System.Linq;
using AccountingCategoryMODEL = MelsaTor.Core.Localization.Entities.Accounting.AccountingCategory;

namespace MelsaTor.Core.Entities.Accounting
{
    /// <summary>
    /// Represents a category of accounting, such as an asset, liability, income, or expense, as part of the chart of
    /// accounts.
    /// </summary>
    /// <remarks>AccountingCategory extends the generic tree item model to provide specific functionality and
    /// properties for accounting-related entities, such as a code and an account kind. This class is part of the
    /// persistent data model and is mapped to the database table that stores accounting categories.</remarks>
    [Persistent("dbo.tblAccountingCategory")]
    [OptimisticLocking(false)]
    [DeferredDeletion(false)]
    [GenericTableProperties(GenericTableCategory.Accounting)]
    [HelpPage("tables", "accounting-category")]
    public class AccountingCategory : GenericTreeDBItem
    {
        #region ID ..............................................................
        [Key(true)]
        [MemberDesignTimeVisibility(false)]
        public int AccountingCategoryId
        {
            // The key maps onto RecordId, so the value stored in lines' category references is
            // this same id.
            get => RecordId;
            set => RecordId = value;
        }
        #endregion

        #region Simple Stored Fields ............................................   
        [LocalizedDescription(nameof(AccountingCategoryMODEL.Code), typeof(AccountingCategoryMODEL))]
        [PropertySettings(gridLeftAlignment: false, gridIndex: 10, searchIndex: 0)]
        [Size(50)]
        public string Code
        {
            get => GetPropertyValue<string>(nameof(Code));
            set => SetPropertyValue<string>(nameof(Code), value);
        }

        [LocalizedDescription(nameof(AccountingCategoryMODEL.AccountKind), typeof(AccountingCategoryMODEL))]
        [PropertySettings(gridIndex: 15, searchIndex: 2)]
        public AccountKind AccountKind
        {
            get => GetPropertyValue<AccountKind>(nameof(AccountKind));
            set => SetPropertyValue<AccountKind>(nameof(AccountKind), value);
        }
        #endregion

        #region Lookup Stored Fields ............................................
        #endregion

        #region Collections .....................................................
        /// <summary>
        /// Delayed so the transactions of a category are loaded only when the collection is first
        /// read, not with every category lookup.
        /// </summary>
        [Association("FK_tblTransaction_tblAccountingCategory"), Delayed(true)]
        public XPCollection<Transaction> Transactions => GetCollection<Transaction>(nameof(Transactions));
        #endregion

        #region Simple Calculated Fields.........................................
        #endregion

        #region Non Stored Fields ...............................................
        #endregion

        #region Grid Fetching ...................................................
        #endregion

        #region Header ..........................................................
        /// <summary>
        /// Gets the display header for the accounting category, which includes the category code when available.
        /// </summary>
        [NonPersistent]
        public override string Header
        {
            // Blank or whitespace codes are left out so the header does not start with a stray
            // space, e.g. code 4100 gives "4100 Sales" while no code gives "Sales".
            get => string.IsNullOrWhiteSpace(Code) ? base.Header : Code + " " + base.Header;
        }
        #endregion

        #region Code (object members) ...........................................
        /// <summary>
        /// Initializes a new instance of the AccountingCategory class.
        /// </summary>
        public AccountingCategory()
        {
        }

        public AccountingCategory(Session session) : base(session)
        {
        }
        #endregion

        #region Overrides .......................................................
        #endregion

        #region Lookup Temporary Fields..........................................
        #endregion
    }
}
