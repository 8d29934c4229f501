using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.XPO;
using System;
using System.Collections.Generic;
using System.Linq;
using AccountingArticleMODEL = MelsaTor.Core.Localization.Entities.Accounting.AccountingArticle;

namespace MelsaTor.Core.Entities.Accounting
{
    /// <summary>
    /// Represents an accounting article and its associated data within the MelsaTor system.
    /// </summary>
    /// <remarks>
    /// The AccountingArticle class models a record in the accounting system, inheriting from
    /// StampedDBItem. It is mapped to the database table
    /// "dbo.tblAccountingArticle" and includes properties for identification, description, balance, and
    /// collections of related lines and transactions. This class is persisted and queried through DevExpress XPO.
    /// </remarks>
    [Persistent("dbo.tblAccountingArticle")]
    [OptimisticLocking(false)]
    [DeferredDeletion(false)]
    [ClassSettings(false, "SvgImages/Business Objects/BO_Invoice.svg", nameof(ArticleNo))]
    public class AccountingArticle : StampedDBItem
    {
        #region ID ..............................................................
        [Key(true)]
        [MemberDesignTimeVisibility(false)]
        public int AccountingArticleId
        {
            get => RecordId;
            set => RecordId = value;
        }
        #endregion

        #region Simple Stored Fields ............................................
        [LocalizedDescription(nameof(AccountingArticleMODEL.Date), typeof(AccountingArticleMODEL))]
        [PropertySettings(sortOrder: DevExpress.Data.ColumnSortOrder.Descending, gridIndex: 10, gridLeftAlignment: false, filterVisible: true, searchIndex: 0, rememberSearchIndex: false)]
        [BogusRule("Date")]
        public DateTime Date
        {
            get => GetPropertyValue<DateTime>(nameof(Date));
            set => SetPropertyValue<DateTime>(nameof(Date), value);
        }

        [LocalizedDescription(nameof(AccountingArticleMODEL.ArticleNo), typeof(AccountingArticleMODEL))]
        [PropertySettings(gridLeftAlignment: false, gridIndex: 8, searchIndex: 1)]
        [BogusRule("Number")]
        public int ArticleNo
        {
            get => GetPropertyValue<int>(nameof(ArticleNo));
            set => SetPropertyValue<int>(nameof(ArticleNo), value);
        }

        [LocalizedDescription(nameof(AccountingArticleMODEL.Description), typeof(AccountingArticleMODEL))]
        [PropertySettings(searchVisible: true, searchIndex: 2)]
        [BogusRule("Paragraph")]
        [Size(100)]
        public string Description
        {
            get => GetPropertyValue<string>(nameof(Description));
            set => SetPropertyValue<string>(nameof(Description), value);
        }

        [LocalizedDescription(nameof(AccountingArticleMODEL.InvoiceNo), typeof(AccountingArticleMODEL))]
        [PropertySettings(gridIndex: 10, searchIndex: 3)]
        [BogusRule("AlphaNumeric")]
        [Size(100)]
        public string InvoiceNo
        {
            get => GetPropertyValue<string>(nameof(InvoiceNo));
            set => SetPropertyValue<string>(nameof(InvoiceNo), value);
        }

        [LocalizedDescription(nameof(AccountingArticleMODEL.PurchaseDescription), typeof(AccountingArticleMODEL))]
        [PropertySettings(gridVisible: false, searchIndex: 999)]
        [BogusRule("Sentence")]
        [Size(100)]
        public string PurchaseDescription
        {
            get => GetPropertyValue<string>(nameof(PurchaseDescription));
            set => SetPropertyValue<string>(nameof(PurchaseDescription), value);
        }
        #endregion

        #region Lookup Stored Fields ............................................
        [Lookup(RowIdAttributes = "[NonPersistent]", NameAttributes = "[NonPersistent]")]
        [PropertySettings("AccountingArticleTypeRowId", "AccountingArticleTypeName", searchIndex: 4)]
        public AccountingArticleType AccountingArticleTypeId
        {
            get => GetPropertyValue<AccountingArticleType>(nameof(AccountingArticleTypeId));
            set => SetPropertyValue<AccountingArticleType>(nameof(AccountingArticleTypeId), value);
        }
        #endregion

        #region Simple Calculated Fields.........................................
        [LocalizedDescription(nameof(AccountingArticleMODEL.IsAutomatic), typeof(AccountingArticleMODEL))]
        [PropertySettings(gridIndex: 6, searchIndex: 8, gridLeftAlignment: false, abstractPropertyVisible: true)]
        public bool IsAutomatic
        {
            get => GetPropertyValue<bool>(nameof(IsAutomatic));
            set => SetPropertyValue<bool>(nameof(IsAutomatic), value);
        }

        [LocalizedDescription(nameof(AccountingArticleMODEL.Balance), typeof(AccountingArticleMODEL))]
        [PropertySettings(gridVisible: false, editFormVisible: false, searchIndex: 999)]
        public int Balance
        {
            get => GetPropertyValue<int>(nameof(Balance));
            set => SetPropertyValue<int>(nameof(Balance), value);
        }
        #endregion

        #region Collections .....................................................
        [Aggregated, Association("FK_tblAccountingArticleLine_tblAccountingArticle"), Delayed(true)]
        [LocalizedDescription(nameof(AccountingArticleMODEL.Lines), typeof(AccountingArticleMODEL))]
        public XPCollection<AccountingArticleLine> Lines => GetCollection<AccountingArticleLine>(nameof(Lines));

        [Association("FK_tblTransaction_tblAccountingArticle"), Delayed(true)]
        public XPCollection<Transaction> Transactions => GetCollection<Transaction>(nameof(Transactions));
        #endregion

        #region Non Stored Fields ...............................................
        [LocalizedDescription(nameof(AccountingArticleMODEL.TotalDebit), typeof(AccountingArticleMODEL))]
        [PropertySettings(gridIndex: 10, searchIndex: 5)]
        [NonPersistent]
        public decimal TotalDebit => Lines.Sum(l => l.Debit);

        [LocalizedDescription(nameof(AccountingArticleMODEL.TotalCredit), typeof(AccountingArticleMODEL))]
        [PropertySettings(gridIndex: 10, searchIndex: 6)]
        [NonPersistent]
        public decimal TotalCredit => Lines.Sum(l => l.Credit);

        [LocalizedDescription(nameof(AccountingArticleMODEL.Difference), typeof(AccountingArticleMODEL))]
        [PropertySettings(gridIndex: 8, searchIndex: 7)]
        [NonPersistent]
        public decimal Difference => TotalDebit - TotalCredit;

        [NonPersistent]
        [MemberDesignTimeVisibility(false)]
        public string ReadOnlyReason => IsAutomatic ? AccountingArticleMODEL.AutomaticArticleReadOnly : null;
        #endregion

        #region Grid Fetching ...................................................
        /// <summary>
        /// Gets the collection of property names that are used for grid pre-fetching operations.
        /// </summary>
        /// <remarks>The returned property is intended to optimize data retrieval in grid components by
        /// identifying which properties should be pre-loaded.</remarks>
        public static string[] GridPreFetch
        {
            // Totals and Difference read Lines, so loading them with the grid avoids one
            // collection fetch per row.
            get { return ["Lines"]; }
        }
        #endregion

        #region Header ..........................................................
        /// <summary>
        /// Gets a string that represents the header for the current article number, date, and description.
        /// </summary>
        [NonPersistent]
        public override string Header => $"{ArticleNo} {Date:dd/MM/yyyy} {Description}";
        #endregion

        #region Code (object members) ...........................................
        public AccountingArticle()
        {
        }

        public AccountingArticle(Session session) : base(session)
        {
        }

        /// <summary>
        /// Initializes the object by setting the Date property to today's date after construction.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // New articles default to today, which also decides the year their number is drawn
            // from.
            Date = DateTime.Today;
        }

        /// <summary>
        /// Validates the lines of the article that are not deleted.
        /// </summary>
        /// <returns>A list of error messages describing the validation issues found. The list will be empty if the
        /// article is valid.</returns>
        public List<string> GetErrors()
        {
            List<string> validationErrors = [];
            // Lines flagged as deleted but still in the collection are ignored, so totals here can
            // differ from TotalDebit and TotalCredit, which sum every line.
            List<AccountingArticleLine> lines = Lines.Where(l => !l.IsDeleted).ToList();

            // A balanced entry needs at least one debit and one credit line, so fewer than two is
            // rejected outright.
            if (lines.Count < 2)
                validationErrors.Add(AccountingArticleMODEL.TooFewLines);

            // Each line must carry exactly one non-zero side and a category; one message covers
            // all failing lines, however many there are.
            if (lines.Any(l => (l.Debit != 0 && l.Credit != 0) || (l.Debit == 0 && l.Credit == 0) || l.AccountingCategoryId == null))
                validationErrors.Add(AccountingArticleMODEL.LineDebitAndCredit);

            decimal totalDebit = lines.Sum(l => l.Debit);
            decimal totalCredit = lines.Sum(l => l.Credit);

            // The comparison is exact on decimals, so a difference of 0.001 is still reported as
            // unbalanced even though the message rounds both totals to two places.
            if (totalDebit != totalCredit)
                validationErrors.Add(string.Format(AccountingArticleMODEL.NotBalanced, totalDebit.ToString("#,##0.00"), totalCredit.ToString("#,##0.00")));

            return validationErrors;
        }
        #endregion

        #region Overrides .......................................................
        /// <summary>
        /// Handles pre-save operations for the entity.
        /// </summary>
        /// <remarks>When an article that is not deleted has no article number yet, it and the other
        /// unnumbered articles waiting to be saved in the session receive article numbers.</remarks>
        protected override void OnSaving()
        {
            base.OnSaving();

            // Deleted articles are never numbered, so a deletion never consumes a number.
            if (!IsDeleted)
            {
                // An article that already has a number keeps it even if its Date moves to another
                // year.
                if (ArticleNo == 0)
                    NumberWaitingArticles();
            }
        }

        /// <summary>
        /// Assigns consecutive article numbers to this article and to the other unnumbered articles
        /// of the same year that are waiting to be saved.
        /// </summary>
        private void NumberWaitingArticles()
        {
            // The year comes from this article's Date, so only waiting articles dated in the same
            // year share the sequence started here.
            int year = Date.Year;
            // The next number counts both saved articles and those already numbered in this
            // session, so two saves of one unit of work never hand out the same number.
            int articleNo = NextArticleNo(Session, year);

            // The list is built before this article gets its number; after that it still has
            // ArticleNo 0 only in the filter, so it is excluded explicitly rather than by the zero
            // test.
            var waitingArticles = Session.GetObjectsToSave()
                .OfType<AccountingArticle>()
                .Where(a => a != this && !a.IsDeleted && a.ArticleNo == 0 && a.Date.Year == year)
                .ToList();

            // This article takes the first number and the others follow in the order the session
            // returns them, e.g. next 41 gives this article 41 and two waiting ones 42 and 43.
            ArticleNo = articleNo++;

            foreach (var waitingArticle in waitingArticles)
            {
                // Numbering the waiting articles now means their own OnSaving sees a non-zero
                // ArticleNo and skips numbering, so the database is queried once per batch.
                waitingArticle.ArticleNo = articleNo++;
            }
        }

        public static int NextArticleNo(Session session, int year)
        {
            // Existing in database for the year
            int db = Convert.ToInt32(session.Evaluate<AccountingArticle>(
                CriteriaOperator.Parse("Max([ArticleNo])"),
                CriteriaOperator.Parse("GetYear([Date]) = ?", year)) ?? 0);

            // Objects waiting to be saved in the session for the same year
            int waiting = session.GetObjectsToSave()
                .OfType<AccountingArticle>()
                .Where(a => a.Date.Year == year)
                .Select(a => a.ArticleNo)
                .DefaultIfEmpty(0)
                .Max();

            // Example: saved maximum 17 and a waiting article already numbered 19 gives 20.
            return Math.Max(db, waiting) + 1;
        }
        #endregion

        #region Lookup Temporary Fields..........................................
        [NonPersistent]
        public int? AccountingArticleTypeRowId
        {
            get => AccountingArticleTypeId?.AccountingArticleTypeId;
            set => AccountingArticleTypeId = Session.GetObjectByKey<AccountingArticleType>(value);
        }

        [NonPersistent]
        public string AccountingArticleTypeName => AccountingArticleTypeId?.Name;
        #endregion
    }
}
