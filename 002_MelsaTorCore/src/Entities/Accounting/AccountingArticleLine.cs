/*
 * Holds one debit-or-credit entry of an accounting article, linked to a chart-of-accounts category
 * and optionally to a transactor, with free-text notes. The parent article reaches these rows
 * through its aggregated Lines collection under the same association name. It sums Debit and
 * Credit across them for its totals and difference. Its GetErrors rejects any non-deleted line
 * unless exactly one of the two amounts is nonzero and a category is set. The integer row-id
 * properties let lookup editors choose the category or transactor by key, resolving it through
 * this line's own session.
 */
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.XPO;
using MelsaTor.Core.Entities.Transactors;
using AccountingArticleLineMODEL = MelsaTor.Core.Localization.Entities.Accounting.AccountingArticleLine;

namespace MelsaTor.Core.Entities.Accounting
{
    /// <summary>
    /// Represents a single line item within an accounting article, recording a transaction that affects either the
    /// debit or credit side of a specific account.
    /// </summary>
    /// <remarks>AccountingArticleLine is a persistent entity that models an individual entry in the accounting
    /// system. Each line can be tracked by an optional transactor, such as a supplier or customer, and can include notes
    /// for additional context. This class is typically used in the context of accounting articles to support detailed
    /// financial record-keeping.</remarks>
    [Persistent("dbo.tblAccountingArticleLine")]
    [OptimisticLocking(false)]
    [DeferredDeletion(false)]
    [HelpPage("accounting-article", "lines")]
    public class AccountingArticleLine : StampedDBItem
    {
        #region ID ..............................................................
        [Key(true)]
        [MemberDesignTimeVisibility(false)]
        public int AccountingArticleLineId
        {
            get => RecordId;
            set => RecordId = value;
        }
        #endregion

        #region Simple Stored Fields ............................................
        /// <summary>
        /// The association name must match the parent's Lines collection, since setting this
        /// property is what puts the line into that collection; because the parent marks Lines as
        /// aggregated, deleting the article deletes its lines too.
        /// </summary>
        [Association("FK_tblAccountingArticleLine_tblAccountingArticle"), MemberDesignTimeVisibility(false)]
        public AccountingArticle AccountingArticleId
        {
            get => GetPropertyValue<AccountingArticle>(nameof(AccountingArticleId));
            set => SetPropertyValue<AccountingArticle>(nameof(AccountingArticleId), value);
        }

        /// <summary>
        /// Debit and Credit are kept as two non-negative sides rather than one signed amount; the
        /// article's validation expects exactly one of them to be nonzero on each line.
        /// </summary>
        [LocalizedDescription(nameof(AccountingArticleLineMODEL.Debit), typeof(AccountingArticleLineMODEL))]
        [PropertySettings(gridIndex: 15, searchIndex: 1)]
        public decimal Debit
        {
            get => GetPropertyValue<decimal>(nameof(Debit));
            set => SetPropertyValue<decimal>(nameof(Debit), value);
        }

        [LocalizedDescription(nameof(AccountingArticleLineMODEL.Credit), typeof(AccountingArticleLineMODEL))]
        [PropertySettings(gridIndex: 15, searchIndex: 2)]
        public decimal Credit
        {
            get => GetPropertyValue<decimal>(nameof(Credit));
            set => SetPropertyValue<decimal>(nameof(Credit), value);
        }


        #endregion

        #region Lookup Stored Fields ............................................
        /// <summary>
        /// Although the type allows null, the parent's GetErrors reports a line without a category;
        /// lookups display categories through Header, which puts the category code in front when
        /// one is set.
        /// </summary>
        [Lookup(DisplayProperty = "Header", RowIdAttributes = "[NonPersistent, Delayed][PropertySettings(gridVisible: false, editFormVisible: false)][MemberDesignTimeVisibility(false)]")]
        [LocalizedDescription(nameof(AccountingArticleLineMODEL.AccountingCategoryId), typeof(AccountingArticleLineMODEL))]
        [PropertySettings("AccountingCategoryRowId", "AccountingCategoryName", searchVisible: true, searchIndex: 0)]
        public AccountingCategory? AccountingCategoryId
        {
            get => GetPropertyValue<AccountingCategory>(nameof(AccountingCategoryId));
            set => SetPropertyValue<AccountingCategory>(nameof(AccountingCategoryId), value);
        }

        /// <summary>
        /// Optional link to a supplier, customer or other transactor; the article's validation does
        /// not check it.
        /// </summary>
        [Lookup(DisplayProperty = "Header", RowIdAttributes = "[NonPersistent, Delayed][PropertySettings(gridVisible: false, editFormVisible: false)][MemberDesignTimeVisibility(false)]")]
        [LocalizedDescription(nameof(AccountingArticleLineMODEL.TransactorId), typeof(AccountingArticleLineMODEL))]
        [PropertySettings("TransactorRowId", "TransactorName", searchIndex: 3)]
        public TransactorBase? TransactorId
        {
            get => GetPropertyValue<TransactorBase>(nameof(TransactorId));
            set => SetPropertyValue<TransactorBase>(nameof(TransactorId), value);
        }
        #endregion

        #region Simple Calculated Fields.........................................
        /// <summary>
        /// The Size attribute sets the stored column to 500 characters.
        /// </summary>
        [LocalizedDescription(nameof(AccountingArticleLineMODEL.Notes), typeof(AccountingArticleLineMODEL))]
        [PropertySettings(searchIndex: 4)]
        [Size(500)]
        public string Notes
        {
            get => GetPropertyValue<string>(nameof(Notes));
            set => SetPropertyValue<string>(nameof(Notes), value);
        }
        #endregion

        #region Non Stored Fields ...............................................
        #endregion

        #region Grid Fetching ...................................................
        #endregion

        #region Header ..........................................................
        /// <summary>
        /// Shows debit as a positive and credit as a negative amount, for example a category header
        /// "100 Cash" with Credit 1234.5 gives "100 Cash -1,234.50" under comma grouping; with no
        /// category the text starts with a space.
        /// </summary>
        [NonPersistent]
        public override string Header => $"{AccountingCategoryId?.Header} {(Debit != 0 ? Debit : -Credit):#,##0.00}";
        #endregion

        #region Code (object members) ...........................................
        /// <summary>
        /// Initializes a new instance of the AccountingArticleLine class.
        /// </summary>
        public AccountingArticleLine()
        {
        }

        /// <summary>
        /// XPO uses this constructor to create or load lines within a given session or unit of
        /// work.
        /// </summary>
        public AccountingArticleLine(Session session) : base(session)
        {
        }

        #endregion

        #region Overrides .......................................................
        #endregion

        #region Lookup Temporary Fields..........................................
        /// <summary>
        /// Non-persistent key used by the category lookup editor; it is hidden from grid and edit
        /// form.
        /// </summary>
        [NonPersistent]
        [Delayed]
        [PropertySettings(gridVisible: false, editFormVisible: false)]
        [MemberDesignTimeVisibility(false)]
        public int? AccountingCategoryRowId
        {
            // Returns null when no category is set.
            get => AccountingCategoryId?.AccountingCategoryId;
            // Assigning a key replaces the category with the object that this line's session finds
            // for that key.
            set => AccountingCategoryId = Session.GetObjectByKey<AccountingCategory>(value);
        }

        /// <summary>
        /// Read-only text for the lookup, taken from the category Header, so it includes the code
        /// when present.
        /// </summary>
        [NonPersistent]
        [Delayed]
        [MemberDesignTimeVisibility(false)]
        public string AccountingCategoryName => AccountingCategoryId?.Header;

        [NonPersistent]
        [Delayed]
        [PropertySettings(gridVisible: false, editFormVisible: false)]
        [MemberDesignTimeVisibility(false)]
        public int? TransactorRowId
        {
            get => TransactorId?.TransactorId;
            // Resolves the key the same way as the category row id, typed as the transactor base
            // so the lookup can return any transactor kind.
            set => TransactorId = Session.GetObjectByKey<TransactorBase>(value);
        }

        /// <summary>
        /// Null when no transactor is linked.
        /// </summary>
        [NonPersistent]
        [Delayed]
        [MemberDesignTimeVisibility(false)]
        public string TransactorName => TransactorId?.Header;
        #endregion
    }
}
