/*
 * Stores an accounting transaction row in dbo.tblTransaction, linking a transactor, accounting
 * category, accounting article and bank to an amount, date, invoice number and notes. Each link
 * has an int RowId property that reads the key and writes by loading the object from the current
 * Session, plus a text property for display. Saving a transaction that is not deleted posts it
 * through AccountingPosting. Deleting it deletes its live installment links and unposts it, and
 * afterwards calls ApplyCredit(null) on the transactor when that transactor is a Member and a link
 * had an installment. Unallocated and WithUnallocatedAmount compare Amount with the sums of the
 * installment links, in memory and as a query criterion.
 */
using System;
using System.Linq;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Framework;
using Framework.Attributes;
using Framework.Enums;
using Framework.XPO;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Transactors;
using LocalizedTransaction = MelsaTor.Core.Localization.Entities.Accounting.Transaction;

namespace MelsaTor.Core.Entities.Accounting
{
    [Persistent("dbo.tblTransaction")]
    [OptimisticLocking(false)]
    [DeferredDeletion(false)]
    [ClassSettings(false, imageName: "SvgImages/Icon Builder/Shopping_Wallet.svg",
                   referenceMemberName: nameof(TransactionId))]
    public class Transaction : StampedDBItem
    {
        /// <summary>
        /// Set in OnDeleting and read and cleared in OnDeleted, so ApplyCredit(null) runs only
        /// after the deletion has finished. It stays null when no live link had an InstallmentId or
        /// when the transactor is not a Member.
        /// </summary>
        private Member _freedFor;

        [Key(true), MemberDesignTimeVisibility(false)]
        public int TransactionId
        {
            // Reads and writes the base RecordId, so the two always hold the same key.
            get => RecordId;
            set => RecordId = value;
        }

        [PropertySettings]
        public TransactionType TransactionType
        {
            get => GetPropertyValue<TransactionType>();
            set => SetPropertyValue(value);
        }

        [Association("FK_tblTransaction_tblTransactor")]
        [PropertySettings("TransactorRowId", "TransactorName", size: 999)]
        [Lookup(DisplayProperty = nameof(TransactorBase.Header),
                RowIdAttributes = "[NonPersistent, Delayed][PropertySettings(gridVisible: false, editFormVisible: false)]" +
                                  "[MemberDesignTimeVisibility(false)]")]
        public TransactorBase TransactorId
        {
            get => GetPropertyValue<TransactorBase>();
            set => SetPropertyValue(value);
        }

        [Association("FK_tblTransaction_tblAccountingCategory")]
        [PropertySettings("AccountingCategoryRowId", "AccountingCategoryName", size: 999)]
        [Lookup(DisplayProperty = nameof(AccountingCategory.Header),
                RowIdAttributes = "[NonPersistent, Delayed][PropertySettings(gridVisible: false, editFormVisible: false)]" +
                                  "[MemberDesignTimeVisibility(false)]")]
        public AccountingCategory AccountingCategoryId
        {
            get => GetPropertyValue<AccountingCategory>();
            set => SetPropertyValue(value);
        }

        [Association("FK_tblTransaction_tblAccountingArticle")]
        [PropertySettings("AccountingArticleRowId", "AccountingArticleName", size: 999, predefinedDetailViewEnabled: true)]
        public AccountingArticle AccountingArticleId
        {
            get => GetPropertyValue<AccountingArticle>();
            set => SetPropertyValue(value);
        }

        [NonPersistent, Delayed, PropertySettings(gridVisible: false, editFormVisible: false, size: 999), MemberDesignTimeVisibility(false)]
        public int? AccountingArticleRowId
        {
            get => AccountingArticleId?.AccountingArticleId;
            // Lets a lookup editor bind an int key while the association itself stays an object
            // from the same Session.
            set => AccountingArticleId = Session.GetObjectByKey<AccountingArticle>(value);
        }

        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public string AccountingArticleName => AccountingArticleId?.ArticleNo.ToString();

        [Association("FK_tblTransaction_tblBank")]
        [PropertySettings("BankRowId", "BankName", size: 999)]
        [Lookup(RowIdAttributes = "[NonPersistent, Delayed][PropertySettings(gridVisible: false, editFormVisible: false)]" +
                                  "[MemberDesignTimeVisibility(false)]")]
        public Bank BankId
        {
            get => GetPropertyValue<Bank>();
            set => SetPropertyValue(value);
        }

        [LocalizedDescription(nameof(Amount), typeof(LocalizedTransaction)),
         PropertySettings(size: 999), BogusRule("Amount")]
        public decimal Amount
        {
            get => GetPropertyValue<decimal>();
            set => SetPropertyValue(value);
        }

        [LocalizedDescription(nameof(TransactionDate), typeof(LocalizedTransaction)),
         PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.Descending, 0, 0, false, false, 999,
                          false, false, true, false),
         BogusRule("Date")]
        public DateTime TransactionDate
        {
            get => GetPropertyValue<DateTime>();
            set => SetPropertyValue(value);
        }

        [NonPersistent]
        public string TransactionDateString => TransactionDate.ToString("dd/MM/yyyy");

        [LocalizedDescription(nameof(InvoiceNo), typeof(LocalizedTransaction)),
         BogusRule("AlphaNumeric")]
        public string InvoiceNo
        {
            get => GetPropertyValue<string>();
            set => SetPropertyValue(value);
        }

        [LocalizedDescription(nameof(Notes), typeof(LocalizedTransaction)),
         PropertySettings(size: 999, showInDetailsHeader: true), BogusRule("Paragraph")]
        public string Notes
        {
            get => GetPropertyValue<string>();
            set => SetPropertyValue(value);
        }

        [Association("FK_tblInstallmentTransaction_tblTransaction"), Delayed(true)]
        public XPCollection<InstallmentTransaction> InstallmentTransactions => GetCollection<InstallmentTransaction>();

        [NonPersistent]
        public decimal Unallocated => Amount - InstallmentTransactions.Sum(it => it.AllocatedAmount);

        /// <summary>
        /// Matches CashIn transactions whose Amount differs from the sum of their links' Amount. A
        /// link with a null Amount counts the parent transaction's full Amount, and the outer
        /// IsNull turns a link-free sum into 0. For example, Amount 100 with one link whose Amount
        /// is null sums to 100 and is not matched.
        /// </summary>
        public static CriteriaOperator WithUnallocatedAmount() => CriteriaOperator.Parse(
            $"[{nameof(TransactionType)}] = ? And [{nameof(Amount)}] <> IsNull([{nameof(InstallmentTransactions)}].Sum(IsNull([{nameof(InstallmentTransaction.Amount)}], [{nameof(InstallmentTransaction.TransactionId)}.{nameof(Amount)}])), 0)",
            TransactionType.CashIn);

        /// <summary>
        /// A null InvoiceNo adds nothing, which leaves a trailing space after the amount.
        /// </summary>
        public override string Header =>
            $"{GetType().GetCaption()} {TransactionDateString} {Amount} " +
            $"{InvoiceNo}";

        [NonPersistent]
        public string DBItemToSave { get; set; }

        public Transaction() { }
        public Transaction(Session session) : base(session) { }

        protected override void OnSaving()
        {
            base.OnSaving();
            // Deleted objects are not posted, because their posting is removed in OnDeleting.
            if (!IsDeleted) AccountingPosting.Post(this);
        }

        protected override void OnDeleting()
        {
            // Copies the live links into a list first, so deleting them does not change the
            // collection while it is being enumerated.
            var links = InstallmentTransactions.Where(link => !link.IsDeleted).ToList();
            // Must be decided before the links are deleted, because it depends on their
            // InstallmentId values.
            _freedFor = links.Any(link => link.InstallmentId != null) ? TransactorId as Member : null;
            links.ForEach(link => link.Delete());
            // Runs before base.OnDeleting, while the transaction's data is still intact.
            AccountingPosting.Unpost(this);
            base.OnDeleting();
        }

        protected override void OnDeleted()
        {
            base.OnDeleted();
            // Runs only after the base deletion, and then clears the field so a repeated delete on
            // this instance does not apply credit again.
            _freedFor?.ApplyCredit(null);
            _freedFor = null;
        }

        [NonPersistent, Delayed, PropertySettings(gridVisible: false, editFormVisible: false, size: 999), MemberDesignTimeVisibility(false)]
        public int? TransactorRowId
        {
            get => TransactorId?.TransactorId;
            // Setting this loads the transactor by key from the Session, in the same way
            // AccountingArticleRowId does.
            set => TransactorId = Session.GetObjectByKey<TransactorBase>(value);
        }

        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public string TransactorName => TransactorId?.Header;

        [NonPersistent, Delayed, PropertySettings(gridVisible: false, editFormVisible: false, size: 999), MemberDesignTimeVisibility(false)]
        public int? AccountingCategoryRowId
        {
            get => AccountingCategoryId?.AccountingCategoryId;
            // Setting this loads the category by key from the Session.
            set => AccountingCategoryId = Session.GetObjectByKey<AccountingCategory>(value);
        }

        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public string AccountingCategoryName => AccountingCategoryId?.Header;

        [NonPersistent, Delayed, PropertySettings(gridVisible: false, editFormVisible: false, size: 999), MemberDesignTimeVisibility(false)]
        public int? BankRowId
        {
            get => BankId?.BankId;
            // Setting this loads the bank by key from the Session.
            set => BankId = Session.GetObjectByKey<Bank>(value);
        }

        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public string BankName => BankId?.Name;
    }
}
